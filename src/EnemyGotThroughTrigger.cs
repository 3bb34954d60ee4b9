using UnityEngine;

public class EnemyGotThroughTrigger : MonoBehaviour
{
    // gets called when any other obj passes through the trigger


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A shield that gets through counts once and destroys the wizard still holding it, or
        // itself once fired.
        if (collision.tag == "shield")
        {
            GameObject magicShield = collision.gameObject;
            
            if (FindObjectOfType<CapacityDisplay>())
            {
                FindObjectOfType<CapacityDisplay>().IncreaseCapacity();
                Destroy(magicShield.transform.parent ? magicShield.transform.parent.gameObject : magicShield);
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
