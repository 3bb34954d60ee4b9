/*
 * Tracks a unit's health and turns damage and death into effects, sounds and game statistics.
 * DoDamage plays a hit effect and sound, flashes the sprite (a crit flash and particles for two
 * specific damage values), reports damage to the LevelController by tag, then subtracts and calls
 * Die at zero. Die updates counters, score and achievements, frees a covered hole or a held
 * attacker, and plays the death sound and effect. It then destroys the object, except a
 * BeanclampUnit, which retreats or starts the ending cinematic. Start caches the AudioManager,
 * flasher and LevelController that both paths use, so it must run before any hit.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour
{
    [SerializeField] private GameObject deathEffect;
    [SerializeField] private GameObject getHitEffect;
    [SerializeField] private GameObject critPFX;
    [Header("Audio")]
    [SerializeField] private string hitSFX;
    [SerializeField] private string dieSFX;
    private string soundHolder;
    private AudioManager audioManager;
    private FlashWhite flasher;
    private LevelController lc;
    private bool died;

    [SerializeField] private int health = 100;
    [SerializeField] private int maxHealth = 100;

    private void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        flasher = GetComponentInChildren<FlashWhite>();
        lc = FindObjectOfType<LevelController>();
    }

    private void Update()
    {

    }

    public void DoDamage(int damage)
    {
        if (gameObject.tag == "Defender")
        {
            Vector2 hitPosition = new Vector2(transform.position.x + Random.Range(-0.2f, 0.2f), transform.position.y + Random.Range(0.2f, 0.6f));
            Instantiate(getHitEffect, hitPosition, Quaternion.identity);
        }
        if (GetComponent<Charmer>())
        {
            // Random.Range with integers excludes the upper bound, so the suffix is 1 or 2.
            soundHolder = hitSFX + Random.Range(1, 3);
            audioManager.ChangePitch(soundHolder, Random.Range(.9f, 1.1f));
            audioManager.Play(soundHolder);
        }
        else
        {
            audioManager.ChangePitch(hitSFX, Random.Range(.9f, 1.1f));
            if (GetComponent<BeanclampUnit>())
            {
                // Replaces the pitch just set with a higher range for this unit.
                audioManager.ChangePitch(hitSFX, Random.Range(1.2f, 1.5f));
            }
            audioManager.Play(hitSFX);
        }
        if (GetComponent<Meatwall>())
        {
            // Changed after the sound has played, so the first hit uses the serialized name and
            // later hits use "slime01" or "slime02".
            hitSFX = "slime0" + Random.Range(1, 3);
        }

        // && binds tighter than ||, so this reads as a BigBoi taking exactly 22 damage or an
        // EnemyWizard taking exactly 50.
        if ((GetComponent<BigBoi>() && damage == 22) || (GetComponent<EnemyWizard>()) && damage == 50)
        {
            flasher.CallCritFlash();
            Instantiate(critPFX, new Vector3(transform.position.x - 0.4f, transform.position.y + 0.2f, transform.position.z), Quaternion.Euler(-90f, 0f, 0f));
        }
        else
        {
            flasher.CallFlash();
        }
        
        if (gameObject.tag == "Attacker")
        {
            lc.AddDamageDone(damage);

        }
        if (gameObject.tag == "Defender")
        {
            lc.AddDamageTaken(damage);
        }
        // Health is clamped at 0. Die runs on the hit that leaves it at or below zero.
        health = health - damage;
        if (health <= 0)
        {
            health = 0;
            Die();
        }
    }

    public void Die()
    {
        // A unit dies once, though another hit or a kill-all may reach it before it is gone.
        if (died) { return; }
        died = true;
        if (GetComponent<Attacker>() && gameObject.tag != "shield")
        {
            lc.AddHumanDied();
            if (FindObjectOfType<EndlessDirector>() && !FindObjectOfType<EndlessDirector>().levelLost)
            {
                // Half of maxHealth goes to the score, e.g. 50 for a maxHealth of 100.
                FindObjectOfType<GameTimer>().IncreaseScore(maxHealth / 2);
            }
        }

        if (GetComponent<BigBoi>() && FindObjectOfType<SteamAchievements>())
        {
            FindObjectOfType<SteamAchievements>().IncreaseBigBoiCount();
        }

        if (GetComponent<Defender>())
        {
            lc.AddDefenderDied();
            if (GetComponent<Skelly>() && FindObjectOfType<SteamAchievements>())
            {
                FindObjectOfType<SteamAchievements>().DecreaseSkellys();
            }
        }

        if (GetComponent<HoleCheck>())
        {
            GetComponent<HoleCheck>().NotifyHole();
        }

        if (GetComponent<Charmer>())
        {
            int resultNum = Random.Range(1, 5);
            // Appends 1 to 4 to the name; the died guard keeps the suffix from being added a
            // second time.
            dieSFX = dieSFX + resultNum;
        }

        if (GetComponent<Dwarf>() || GetComponent<Knight>())
        {
            // A roll of 3 is swapped for 1 or 2, so the suffix is 1, 2, 4, 5 or 6, with 1 and 2
            // each coming up one time in four.
            int resultNum = Random.Range(1, 7);
            if (resultNum == 3)
            {
                dieSFX = dieSFX + Random.Range(1, 3);
            }
            else
            {
                dieSFX = dieSFX + resultNum;
            }
        }
        audioManager.ChangePitch(dieSFX, Random.Range(.9f, 1.1f));
        audioManager.Play(dieSFX);

        TriggerDeathFX();

        if (GetComponent<IronMaiden>())
        {
            GetComponent<IronMaiden>().ReleaseAttacker();
        }

        if (GetComponent<BeanclampUnit>())
        {
            if (!GetComponent<BeanclampUnit>().retreatCalled)
            {
                // A unit whose retreatCalled is already set adds nothing to beanCounter.
                lc.beanCounter++;
            }

            // While beanCounter is below three, the spawner advances and the unit retreats. At
            // three or more, the ending cinematic starts; in both cases the object is kept.
            if(lc.beanCounter < 3)
            {
                FindObjectOfType<AttackerSpawner>().AdvanceFromBossfight();
                GetComponent<BeanclampUnit>().Retreat();
            }
            else
            {
                lc.StartEndingCinematic();
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public int GetHealth()
    {
        return health;
    }

    public int GetMaxHealth()
    {
        return maxHealth;
    }

    public void SetHealth(int newHealth)
    {
        health = newHealth;
    }

    private void TriggerDeathFX()
    {
        // Without a death effect, the altar's spawn-time increase and sound are skipped as well.
        if (!deathEffect) {return;}
        Instantiate(deathEffect, new Vector2(this.transform.position.x, this.transform.position.y + .35f), Quaternion.identity);

        if (GetComponent<Altar>())
        {
            FindObjectOfType<DefenderSpawner>().IncreaseDreadSpawnTime();
            FindObjectOfType<AudioManager>().Play("altar death");
        }
    }

}
