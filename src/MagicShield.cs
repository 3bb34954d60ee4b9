using UnityEngine;

/// <summary>
/// The enemy wizard's shield. It cannot be hit while it grows on the wizard, and flies at the
/// defenders once fired.
/// </summary>
public class MagicShield : MonoBehaviour
{
    [SerializeField] private Transform particles;
    [SerializeField] private float firedParticleSize = 1.5f;

    public void ChangeToLoading()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void ChangeToNormal()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void SetMovementSpeed(float speed)
    {
        GetComponent<Attacker>().SetMovementSpeed(speed);
    }

    public void ParticleSize()
    {
        particles.localScale = new Vector3(firedParticleSize, firedParticleSize, 1);
    }
}
