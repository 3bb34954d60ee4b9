using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A hero walking left along its lane. It stops to strike what it attacks and walks on once its
/// targets are gone; the attack clip's strike event deals the damage.
/// </summary>
public class Attacker : MonoBehaviour
{
    [SerializeField] private float walkSpeed = 0.5f;
    [SerializeField] public bool dodging;
    [SerializeField] public bool slowed;

    private float currentSpeed;
    private bool attacking;
    private GameObject currentTarget, upperTarget, lowerTarget;
    private LevelController lc;

    /// <summary>
    /// The spawn is registered here and unregistered in OnDestroy, so the level's attacker count
    /// stays paired.
    /// </summary>
    private void Awake()
    {
        currentSpeed = walkSpeed;
        lc = FindObjectOfType<LevelController>();
        lc.AttackerSpawned();
    }

    private void OnDestroy()
    {
        if (lc)
        {
            lc.AttackerDestroyed();
        }
    }

    void Update()
    {
        // Ice halves the pace for good.
        float speed = slowed ? currentSpeed / 2 : currentSpeed;
        transform.Translate(Vector2.left * speed * Time.deltaTime);

        if (attacking && !currentTarget && !upperTarget && !lowerTarget)
        {
            attacking = false;
            currentSpeed = walkSpeed;
            GetComponent<Animator>().SetBool("isAttacking", false);
        }
    }

    public void SetMovementSpeed(float speed)
    {
        currentSpeed = speed;
    }

    public float GetOgWalkSpeed()
    {
        return walkSpeed;
    }

    public void Attack(GameObject target)
    {
        currentTarget = target;
        StartAttacking();
    }

    public void AttackUpper(GameObject target)
    {
        upperTarget = target;
        StartAttacking();
    }

    public void AttackDowner(GameObject target)
    {
        lowerTarget = target;
        StartAttacking();
    }

    private void StartAttacking()
    {
        attacking = true;
        currentSpeed = 0;
        GetComponent<Animator>().SetBool("isAttacking", true);
    }

    // Animation event of the attack clip
    public void StrikeCurrentTarget(int damage)
    {
        foreach (GameObject target in new[] { currentTarget, upperTarget, lowerTarget })
        {
            if (target && target.GetComponent<HealthScript>())
            {
                target.GetComponent<HealthScript>().DoDamage(damage);
            }
        }
    }

    public void DodgeAHole()
    {
        if (!dodging)
        {
            StartCoroutine(Dodge());
        }
    }

    /// <summary>
    /// Steps into the lane above (below from the top lane), walks past the hole and steps back.
    /// </summary>
    private IEnumerator Dodge()
    {
        dodging = true;
        SendMessage("ChangeCanAttack", false, SendMessageOptions.DontRequireReceiver);
        float laneY = transform.position.y;
        float step = laneY < 3f ? 0.6f : -0.6f;
        transform.DOMoveY(laneY + step, 0.4f);
        yield return new WaitForSeconds(2.5f);
        transform.DOMoveY(laneY, 0.4f);
        yield return new WaitForSeconds(0.4f);
        dodging = false;
        SendMessage("ChangeCanAttack", true, SendMessageOptions.DontRequireReceiver);
    }
}
