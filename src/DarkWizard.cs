using UnityEngine;

/// <summary>
/// The wizard defender: casts fire or slowing ice by its lane's tactic.
/// </summary>
public class DarkWizard : MonoBehaviour
{
    [SerializeField] private GameObject fireball, iceball;

    void Start()
    {
        if (FindObjectOfType<DarkWizButton>() is DarkWizButton tactics)
        {
            SetIce(tactics.GetIsIce(transform.position));
        }
    }

    public void SetIce(bool ice)
    {
        GetComponent<Animator>().SetBool("ice", ice);
        GetComponent<Shooter>().ChangeProjectile(ice ? iceball : fireball);
    }
}
