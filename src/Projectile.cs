using UnityEngine;

/// <summary>
/// Flies right and hurts the first hero it touches; an ice projectile also slows it.
/// </summary>
public class Projectile : MonoBehaviour
{
    [SerializeField] private float speed = 2f;
    [SerializeField] private int damage = 50;
    [SerializeField] private bool ice;
    private bool hit;

    void Update()
    {
        transform.Translate(Vector2.right * speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Attacker attacker = collision.GetComponent<Attacker>();
        HealthScript health = collision.GetComponent<HealthScript>();
        if (!hit && attacker && health)
        {
            hit = true;
            if (ice)
            {
                attacker.slowed = true;
            }
            health.DoDamage(damage);
            Destroy(gameObject);
        }
    }
}
