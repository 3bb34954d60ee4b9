/*
 * Destroys any object that enters its trigger and carries a Projectile component.
 */
using UnityEngine;

public class DestroyProjectiles : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Projectile>()) {Destroy(collision.gameObject);}
        
    }

}
