/*
 * On spawn, plays a randomly numbered spawn sound at a random pitch. If a CharmerTacticsSwitcher
 * exists, it asks whether this unit's lane is backline and switches tactic to match. SwitchTactic
 * only acts when the value changes, updating the animator and the Shooter's projectile. Shoot
 * sounds always use variant 1 with a random pitch.
 */
using UnityEngine;


public class Charmer : MonoBehaviour
{
    [SerializeField] private string spawnSound, shootSound;
    [SerializeField] private GameObject frontlineSpider, backlineSpider;
    [SerializeField] private bool backline = true;
    private string pitchHolder;
    private AudioManager am;

    // Start is called before the first frame update
    void Start()
    {
        // The integer Range gives 1 to 4, appended to spawnSound to pick a variant; 3 selects
        // spawnSound + "3".
        int ran = UnityEngine.Random.Range(1, 5);
        am = FindObjectOfType<AudioManager>();
        pitchHolder = spawnSound + ran;
        am.ChangePitch(pitchHolder, UnityEngine.Random.Range(.9f, 1.1f));
        am.Play(pitchHolder);
        // The pattern match skips this step when no switcher exists.
        if (FindObjectOfType<CharmerTacticsSwitcher>() is CharmerTacticsSwitcher charmerCheck)
        {
            Vector2 myPos = transform.position;
            SwitchTactic(charmerCheck.GetIsBacklineLane(myPos));
        }
    }
    private void Update()
    {

    }

    public bool GetBackline()
    {
        return backline;
    }

    public void SwitchTactic(bool isBackline)
    {
        // An unchanged value does nothing, so with backline starting true, a backline lane at
        // spawn changes nothing.
        if (backline != isBackline)
        {
            backline = isBackline;
            // The animator flag gets the negation of backline.
            GetComponent<Animator>().SetBool("backline", !backline);
            if (backline)
                GetComponent<Shooter>().ChangeProjectile(backlineSpider);
            else
                GetComponent<Shooter>().ChangeProjectile(frontlineSpider);
        }
    }

    public void PlayShootSound()
    {
        // Appends 1, so the same shoot variant always plays.
        pitchHolder = shootSound + 1;
        am.ChangePitch(pitchHolder, UnityEngine.Random.Range(0.8f, 1.15f));
        am.Play(pitchHolder);
    }
}
