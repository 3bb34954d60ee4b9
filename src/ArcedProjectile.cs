/*
 * Sends a projectile in a single DOTween jump to one of four points on the shooter's row, at x 0
 * to 3. It breaks either on hitting a defender or shortly after it arrives. The shooter must be
 * passed to SetTargets before Start runs, because Start builds the targets from the shooter's y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class ArcedProjectile : MonoBehaviour
{
    [SerializeField] Vector2[] targets;
    [SerializeField] private Transform shooterPosition;
    [SerializeField] private float startingY;
    [SerializeField] private float lastY;

    [SerializeField] private int damage;
    
    [SerializeField] private GameObject shatterParticle;

    private Vector2 targetVector;

    private bool coroutineStarted = false;
    private int target;

    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        startingY = transform.position.y;
        SetTargetY();
        // Integer Random.Range excludes the upper bound, so this gives 0 to 3. The targets array
        // therefore needs at least four entries.
        target = UnityEngine.Random.Range(0, 4);        
        targetVector = targets[target];
        float dist = Vector2.Distance(transform.position, targetVector);
        // Arc height and flight time scale with distance. At 5 units the arc rises 1 unit and
        // lasts 1.075 seconds.
        transform.DOJump(targetVector, dist * 0.2f, 1, dist * 0.215f).SetEase(Ease.Linear);
    }

    public void SetTargets(Transform shooter)
    {
        shooterPosition = shooter;
    }

    void SetTargetY()
    {
        for(int x = 0; x < 4; x++)
        {
            targets[x] = new Vector2(x, shooterPosition.position.y);
        }
    }

    // Update is called once per frame
    void Update()
    {
        lastY = transform.position.y;
        // startingY is reset to the current y at the end of each Update. So YSpeed is the change
        // in height since the previous frame: positive while rising, negative while falling.
        anim.SetFloat("YSpeed", lastY - startingY);

        // The collider is enabled only within one unit of the target x, so only that last stretch
        // can hit anything. The flag stops TimedDestroy from starting twice.
        if (transform.position.x < targetVector.x + 1 && coroutineStarted == false)
        {
            coroutineStarted = true;
            GetComponent<BoxCollider2D>().enabled = true;
            StartCoroutine(TimedDestroy());
        }

        startingY = transform.position.y;
    }

    IEnumerator TimedDestroy()
    {

        yield return new WaitForSeconds(0.1f);
        Instantiate(shatterParticle, new Vector2(transform.position.x - 0.02f, transform.position.y ), Quaternion.Euler(new Vector3(-90, 0, 0)));
        FindObjectOfType<AudioManager>().Play("arrowbreak");
        FindObjectOfType<AudioManager>().Play("hitstone");
        Destroy(gameObject);

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        print("collided with " + collision);
        HealthScript hs = collision.GetComponent<HealthScript>();
        Defender defender = collision.GetComponent<Defender>();
        // Only objects carrying both a Defender and a HealthScript take damage and break the
        // projectile. Everything else is ignored.
        if (defender && hs)
        {
            hs.DoDamage(damage);


            // Instantiate Part for arrow shattering 
            Instantiate(shatterParticle, new Vector2(transform.position.x - 0.2f, transform.position.y - 0.025f), Quaternion.Euler(new Vector3(-90, 0, 0)));
            FindObjectOfType<AudioManager>().Play("arrowbreak");
            


            Destroy(gameObject);


        }
    }

}
