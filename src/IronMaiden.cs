/*
 * Swallows an attacker that enters its trigger and hides it while a devour timer runs. When the
 * timer ends the victim is destroyed and counted as a kill, unless an animation event releases it
 * first with half its health. OnTriggerEnter2D records the victim and its lane and spawner
 * parents, DevourAttacker runs the timed kill, and ReleaseAttacker returns the victim to its lane.
 * The eating flag stops a second attacker being taken meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IronMaiden : MonoBehaviour
{
    private Animator anim;
    [SerializeField] private GameObject devourPFX;

    [SerializeField] private bool eating;

    [SerializeField] private GameObject currentlyEating;
    [SerializeField] private Transform currentlyEatingPosition;
    [SerializeField] private int currentlyEatingHealth;
    [SerializeField] private Transform spawnerParent;
    [SerializeField] private Transform laneParent;

    [Header("Sounds")]
    [SerializeField] private string spawnSFX;
    [SerializeField] private string chonkSFX;

    private AudioManager am;
    [SerializeField] private float devourTime = 12f;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Archers, Beanclamp units and BigBoi are never eaten.
        if (collision.GetComponent<Attacker>() && !collision.GetComponent<Archer>() && !collision.GetComponent<BeanclampUnit>())
        {
            if (collision.GetComponent<BigBoi>()) { } else
                if (!eating)
                {
                    if (collision.GetComponent<Graverobber>())
                        collision.GetComponent<Graverobber>().SetEaten(true);

                    anim.SetBool("ate", true);
                    currentlyEating = collision.gameObject;
                    currentlyEatingPosition = currentlyEating.transform;
                    // The lane is the victim's parent and the spawner its grandparent; the victim
                    // sits under the spawner while hidden and goes back under the lane on release.
                    laneParent = currentlyEating.transform.parent;
                    spawnerParent = laneParent.transform.parent;
                    // Integer half of the current health, restored on release: 7 becomes 3.
                    currentlyEatingHealth = currentlyEating.GetComponent<HealthScript>().GetHealth() / 2;

                    // Objects tagged shield are destroyed outright instead of hidden.
                    if (collision.tag == "shield") {
                        Destroy(collision.gameObject);
                    } else {
                        currentlyEating.SetActive(false);
                        currentlyEating.transform.SetParent(spawnerParent);
                    }

                    StartCoroutine(DevourAttacker());
                }
        }
    }

    IEnumerator DevourAttacker()
    {
        // Read before the first yield, while the victim still exists; in endless mode the score
        // gains half of it, so 10 max health adds 5.
        int maxHealth = currentlyEating.GetComponent<HealthScript>().GetMaxHealth();

        eating = true;
        
        yield return new WaitForSeconds(devourTime);
        anim.SetBool("ate", false);

        FindObjectOfType<LevelController>().AddHumanDied();
        if (FindObjectOfType<EndlessDirector>())
            FindObjectOfType<GameTimer>().IncreaseScore(maxHealth / 2);

        Destroy(currentlyEating);

        yield return new WaitForSeconds(0.1f);
        Instantiate(devourPFX, new Vector2(transform.position.x, transform.position.y + 0.4f), Quaternion.identity);
        am.Play("iron feasted");



        yield return new WaitForSeconds(2f);

        // The maw accepts a new victim about 2.1 seconds after the kill.
        eating = false;
    }

    public void ReleaseAttacker() // used in animation after maw is open again
    {
        // Nothing to release once DevourAttacker has destroyed the victim, because Unity's null
        // check then fails.
        if (!currentlyEating)
            return;

        currentlyEating.SetActive(true);
        currentlyEating.transform.SetParent(laneParent);
        // The victim reappears 0.3 units left of where it was hidden.
        currentlyEating.transform.position = new Vector2(currentlyEating.transform.position.x - 0.3f, currentlyEating.transform.position.y);

        if (currentlyEating.GetComponent<Graverobber>())
            currentlyEating.GetComponent<Graverobber>().SetEaten(false);

        currentlyEating.GetComponent<HealthScript>().SetHealth(currentlyEatingHealth);
    }

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        am = FindObjectOfType<AudioManager>();

        am.ChangePitch(spawnSFX, Random.Range(0.8f, 1.2f));
        am.Play(spawnSFX);
    }

    public bool IsEating()
    {
        return eating;
    }

    private void PlayChonkSound()
    {
        am.Play(chonkSFX);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
