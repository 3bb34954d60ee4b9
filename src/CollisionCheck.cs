using UnityEngine;

/// <summary>
/// A probe that reports what is in its trigger, keeping a defender once it has one.
/// </summary>
public class CollisionCheck : MonoBehaviour
{
    private GameObject collided;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!collided || !collided.GetComponent<Defender>())
        {
            collided = collision.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject == collided)
        {
            collided = null;
        }
    }

    public GameObject ReturnCollided()
    {
        return collided;
    }
}
