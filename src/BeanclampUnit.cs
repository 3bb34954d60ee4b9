/*
 * Drives a scripted commander unit through timed pacing, random voiced commands and two one-shot
 * cutscene exits. Start launches Phase1, which sets the animator's "command" flag after
 * timeToWalk. Each WalkCycle call flips the stored walk speed, sets the pause to 5 seconds and
 * restarts Phase1, so repeated calls make the unit pace back and forth. StartDeath and Retreat
 * each stop the running coroutines, switch to the hurt animation and start Hurt's red flashing.
 * StartDeath then runs a long explosion sequence ending in the wreck animation, while Retreat
 * moves off and destroys the object after 10 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;


public class BeanclampUnit : MonoBehaviour
{
    private AudioManager am;
    private Animator anim;
    private float walkSpeed;
    /// <summary>
    /// Last command drawn by VoiceCommand, in the range 1 to 4.
    /// </summary>
    private int ran;
    /// <summary>
    /// Starts at 6, outside the 1 to 4 range, so the first command can be any of the four.
    /// </summary>
    private int lastRan = 6;
    /// <summary>
    /// mouthHole is the spawn point for the command, laugh and hurt particles.
    /// </summary>
    [SerializeField] private GameObject commandParticle, hahaParticle, hurtParticle, mouthHole;
    [SerializeField] private Sprite att, frwd, slay, king;
    [SerializeField] private float timeToWalk;
    /// <summary>
    /// Keeps Hurt's flash loop running; ExplosionDeath clears it at the end.
    /// </summary>
    [SerializeField] private bool hurty;
    [SerializeField] private GameObject hitPFX;
    [SerializeField] private string hitSFX;
    [SerializeField] private GameObject smoke;
    /// <summary>
    /// Guard for Retreat. It is separate from startedDeath, so neither exit blocks the other.
    /// </summary>
    public bool retreatCalled;
    private bool startedDeath;

    // Start is called before the first frame update
    void Start()
    {
        // Phase1 only touches anim after its wait, so it can be started before anim is fetched
        // below.
        StartCoroutine(Phase1());
        anim = this.GetComponent<Animator>();
        am = FindObjectOfType<AudioManager>();
        // Seeds walkSpeed from Attacker's original speed; WalkCycle flips its sign on each call.
        walkSpeed = this.GetComponent<Attacker>().GetOgWalkSpeed();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator Phase1()
    {
        yield return new WaitForSeconds(timeToWalk);
        anim.SetBool("command", true);
    }

    // Cutscene start death
    public void StartDeath()
    {
        if (!startedDeath)
        {
            startedDeath = true;
            // Cancels a pending Phase1 so it cannot set "command" back to true after it is cleared
            // below. It also cancels any earlier Hurt loop.
            StopAllCoroutines();
            // Picks the drift speed by position: below x 8.2 the speed is -.1, otherwise .15.
            if (this.transform.position.x < 8.2f)
            {
                this.GetComponent<Attacker>().SetMovementSpeed(-.1f);
            }
            else
            {
                this.GetComponent<Attacker>().SetMovementSpeed(.15f);
            }
            this.GetComponentInChildren<FlashWhite>().ChangeFlashAllowed(false);
            anim.SetBool("command", false);
            anim.SetBool("hurt", true);
            am.Play("beanhurt");
            hurty = true;
            Instantiate(hurtParticle, mouthHole.transform.position, Quaternion.identity);
            FindObjectOfType<TacticsWheelPopup>().enabled = false;
            // Both coroutines run side by side; Hurt keeps flashing until ExplosionDeath clears
            // hurty.
            StartCoroutine(Hurt());
            StartCoroutine(ExplosionDeath());
        }
    }

    /// <summary>
    /// Timeline: a 1s wait, then the unit is unparented, then 2s more before it stops. Next come 22
    /// bursts spaced .35s (5 gaps), .15s (7 gaps) and .1s (10 gaps). That puts FinalCutscene at 3 +
    /// 1.75 + 1.05 + 1.0 = 6.8s after StartDeath. Three more bursts .15s apart follow, and the
    /// final explosion lands at 7.25s.
    /// </summary>
    private IEnumerator ExplosionDeath()
    {
        yield return new WaitForSeconds(1f);
        // Detached from its parent, the unit no longer follows the parent's transform.
        this.transform.parent = null;
        yield return new WaitForSeconds(2f);
        this.GetComponent<Attacker>().SetMovementSpeed(0);
        Explosions();
        yield return new WaitForSeconds(.35f);
        Explosions();
        yield return new WaitForSeconds(.35f);
        Explosions();
        yield return new WaitForSeconds(.35f);
        Explosions();
        yield return new WaitForSeconds(.35f);
        Explosions();
        yield return new WaitForSeconds(.35f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        Explosions();
        yield return new WaitForSeconds(.1f);
        FindObjectOfType<Cutscene1>().FinalCutscene();
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        Explosions();
        yield return new WaitForSeconds(.15f);
        am.Play("beanexplode");
        anim.SetBool("rekt", true);
        // Hurt checks hurty only after a full red-then-white cycle, so the sprite ends on white.
        hurty = false;
        Instantiate(smoke, new Vector2(transform.position.x - .4f, transform.position.y), Quaternion.identity);
        Instantiate(smoke, new Vector2(transform.position.x - .1f, transform.position.y + .3f), Quaternion.identity);
    }

    private void Explosions()
    {
        // Each burst lands up to 1 unit left, .4 right and .2 to 1 above the pivot, so the bursts
        // cluster up and to the left.
        var pos = new Vector2(transform.position.x + UnityEngine.Random.Range(-1f, .4f), transform.position.y + UnityEngine.Random.Range(.2f, 1f));
        am.ChangePitch(hitSFX, UnityEngine.Random.Range(.8f, 1.2f));
        am.Play(hitSFX);
        Instantiate(hitPFX, pos, Quaternion.identity);
    }

    public void VoiceCommand()
    {
        // The integer Range excludes 5, giving 1 to 4. The loop redraws until the value differs
        // from lastRan, so no command repeats twice in a row.
        ran = UnityEngine.Random.Range(1, 5);
        while (ran == lastRan)
        {
            ran = UnityEngine.Random.Range(1, 5);
        }
        lastRan = ran;
        // The particle is spawned before the branch, and the chosen sprite goes on its child
        // SpriteRenderer.
        var spawnedParticle = Instantiate(commandParticle, mouthHole.transform.position, Quaternion.identity);
        if (ran == 1)
        {
            spawnedParticle.GetComponentInChildren<SpriteRenderer>().sprite = att;
            am.Play("beanattack");
        }
        if (ran == 2)
        {
            spawnedParticle.GetComponentInChildren<SpriteRenderer>().sprite = frwd;
            am.Play("beanforward");
        }
        if (ran == 3)
        {
            spawnedParticle.GetComponentInChildren<SpriteRenderer>().sprite = slay;
            am.Play("beanslay");
        }
        if (ran == 4)
        {
            spawnedParticle.GetComponentInChildren<SpriteRenderer>().sprite = king;
            am.Play("beanking");
        }
    }

    // Cutscene start actual
    public void Retreat()
    {
        if (!retreatCalled)
        {
            retreatCalled = true;
            // Stopping all coroutines also ends any pending Phase1 before "command" is cleared.
            StopAllCoroutines();
            this.GetComponent<Attacker>().SetMovementSpeed(-.25f);
            this.GetComponentInChildren<FlashWhite>().ChangeFlashAllowed(false);
            anim.SetBool("command", false);
            anim.SetBool("hurt", true);
            am.Play("beanhurt");
            hurty = true;
            Instantiate(hurtParticle, mouthHole.transform.position, Quaternion.identity);
            StartCoroutine(Hurt());
            // hurty is never cleared on this path, so the Hurt loop runs until the object is
            // destroyed.
            Destroy(gameObject, 10f);
        }
    }

    /// <summary>
    /// Tints the sprite red, then white, .22s each, for a .44s cycle, and repeats while hurty
    /// holds.
    /// </summary>
    private IEnumerator Hurt()
    {
        while (hurty)
        {
            GetComponentInChildren<SpriteRenderer>().color = new Color32(200, 81, 81, 255);
            yield return new WaitForSeconds(.22f);
            GetComponentInChildren<SpriteRenderer>().color = Color.white;
            yield return new WaitForSeconds(.22f);
        }
    }

    public void PlayLaugh()
    {
        am.Play("beanlaugh1");
        Instantiate(hahaParticle, mouthHole.transform.position, Quaternion.identity);
    }

    public void WalkCycle()
    {
        // For example, a speed of .5 becomes -.5, then .5 on the next call. Every pause after this
        // is 5s, whatever timeToWalk was set to.
        walkSpeed = walkSpeed * -1;
        timeToWalk = 5;
        anim.SetBool("command", false);
        this.GetComponent<Attacker>().SetMovementSpeed(walkSpeed);
        StartCoroutine(Phase1());
    }
}
