/*
 * Plays its spawn sound with a slightly random pitch, between 0.9 and 1.1, when it appears.
 */
using UnityEngine;

public class Meatwall : MonoBehaviour
{
    [SerializeField] private string spawnSound;
    private void Start()
    {
        FindObjectOfType<AudioManager>().Play(spawnSound);
        FindObjectOfType<AudioManager>().ChangePitch(spawnSound, Random.Range(0.9f,1.1f));
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        var att = collision.GetComponent<Attacker>();
        if (att)
        {
            
        }
    }
}
