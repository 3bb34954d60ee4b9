using UnityEngine;

public class EnemyGotThroughTrigger : MonoBehaviour
{
    // gets called when any other obj passes through the trigger


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A shield that gets through counts once and destroys its parent object, which the shield
        // must have.
        if (collision.tag == "shield")
        {
            GameObject magicShield = collision.gameObject;
            
            if (FindObjectOfType<CapacityDisplay>())
            {
                FindObjectOfType<CapacityDisplay>().IncreaseCapacity();
                Destroy(magicShield.transform.parent.gameObject);
            }
        }

        if (collision.tag == "Attacker")
        {
            // Nothing is counted or destroyed when no CapacityDisplay is in the scene.
            if (FindObjectOfType<CapacityDisplay>())
            {
                FindObjectOfType<CapacityDisplay>().IncreaseCapacity();
                Destroy(collision.gameObject);
            }
        }
    }

    

    
}
