using UnityEngine;

/// <summary>
/// Attacks while a hero walks in its lane to its right; the attack clip's fire event launches the
/// current projectile from the gun.
/// </summary>
public class Shooter : MonoBehaviour
{
    [SerializeField] private GameObject projectile;
    [SerializeField] private GameObject gun;

    private void Update()
    {
        GetComponent<Animator>().SetBool("isAttacking", IsAttackerInLane());
    }

    /// <summary>
    /// A disabled shooter, such as a generating altar, stops attacking.
    /// </summary>
    private void OnDisable()
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
    }

    private bool IsAttackerInLane()
    {
        foreach (Attacker attacker in FindObjectsOfType<Attacker>())
        {
            if (Mathf.Abs(attacker.transform.position.y - transform.position.y) < 0.3f &&
                attacker.transform.position.x > transform.position.x)
            {
                return true;
            }
        }
        return false;
    }

    // Animation event of the attack clip
    public void Fire()
    {
        Instantiate(projectile, gun.transform.position, Quaternion.identity);
    }

    public void ChangeProjectile(GameObject newProjectile)
    {
        projectile = newProjectile;
    }
}
