/*
 * Moves a spawned archer a random distance left of its spawn point. It fires arced projectiles
 * aimed at its own row and plays attack, landing and fabric sounds at random pitches. It reports
 * itself to the LevelController on Awake and again when destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Archer : MonoBehaviour
{
    private int startingPos;
    private float posRandomer;

    private Animator anim;

    [SerializeField] private GameObject FireProjectile;
    [SerializeField] private Transform ProjectileSpawnPosition;

    [Header("Audio")]
    [SerializeField] private string attackSFX;
    [SerializeField] private string arrowSFX;
    [SerializeField] private string landingSFX;
    [SerializeField] private string fabricSFX;

    [SerializeField] private GameObject landingParticle;

    private AudioManager am;

    private bool bridgeDmg;

    LevelController lc;

    private void Awake()
    {
        lc = FindObjectOfType<LevelController>();
        lc.AttackerSpawned();       
        // bridgeDamaged is read once here, so a later change does not affect this archer's
        // placement.
        bridgeDmg = lc.bridgeDamaged;
        am = FindObjectOfType<AudioManager>();
    }

    private void OnDestroy()
    {
        // This check skips the call when the LevelController object no longer exists.
        if (lc)
        {
            lc.AttackerDestroyed();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        // The integer range gives 1 or 2. With the jitter, the archer moves left by 0.78 to 1.02
        // units or by 1.78 to 2.02 units.
        startingPos = Random.Range(1,3);
        posRandomer = Random.Range(-0.12f, 0.12f);
        if (bridgeDmg)
        {
            // When the bridge is damaged, an archer at exactly y 2.5 moves a shorter 0.65 to 1
            // unit instead.
            if (transform.position.y == 2.5f)
            {
                transform.position = new Vector2(transform.position.x - (Random.Range(0.65f, 1f)), transform.position.y);
            }
            else
            {
                transform.position = new Vector2(transform.position.x - (startingPos - 0.1f + posRandomer), transform.position.y);
            }
        }
        else
        {
            transform.position = new Vector2(transform.position.x - (startingPos - 0.1f + posRandomer), transform.position.y);
        }
        
    }


    public void LauchArrow()
    {      
        GameObject projectile = Instantiate(FireProjectile, ProjectileSpawnPosition.position, Quaternion.identity);      
        // Passing the archer's transform lets the projectile place its targets on this archer's
        // row.
        projectile.GetComponent<ArcedProjectile>().SetTargets(transform);
        PlayArcherSounds();
    }

    void PlayArcherSounds()
    {
        am.ChangePitch(attackSFX, Random.Range(1f, 1.2f));
        am.Play(arrowSFX);
        am.ChangePitch(arrowSFX, Random.Range(0.75f, 1.1f));

    }
    void PlayLandingSound()
    {
        am.ChangePitch(landingSFX, Random.Range(0.8f, 1.2f));
        am.Play(landingSFX);
        StartCoroutine(LandingParticles());

    }
    void PlayFabricSound()
    {
        am.ChangePitch(fabricSFX, Random.Range(0.8f, 1.2f));
        am.Play(fabricSFX);
        
    }

    IEnumerator LandingParticles()
    {
        // Particles appear 0.1 seconds after the landing sound, 0.1 units below the archer.
        yield return new WaitForSeconds(0.1f);
        Instantiate(landingParticle, new Vector2(transform.position.x, transform.position.y-0.1f), Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        

    }

}
