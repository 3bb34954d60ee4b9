/*
 * Altars give out dread on a timer. A plain altar runs its loop inside the Start coroutine. An
 * enhanced altar asks AltarTactics whether its lane shoots, then matches its Shooter and fire
 * animation to that answer and runs Generate only while not shooting. Each payout adds dreadAmount
 * to the altar's own Defender and to the LevelController, then plays a sound at a random pitch.
 * SetShooting restarts Generate, and stopGeneratingDread halts either kind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Altar : MonoBehaviour
{
    [SerializeField] private bool enhanced;
    [SerializeField] private float timeBetweenDread;
    [SerializeField] private int dreadAmount;
       
    [SerializeField] private Defender defender;

    private AudioManager audioManager;

    //for the enhaced
    [Header("enchanted stuff")]
    [SerializeField] private bool shooting;
    [SerializeField] private bool canGenerate = true;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        defender = GetComponent<Defender>();
        if (enhanced)
        {
            audioManager.ChangePitch("e altar spawn", Random.Range(0.7f, 0.9f));
            audioManager.Play("e altar spawn");

            AltarTactics tactics;
            // The assignment doubles as the test. If the scene has no AltarTactics, shooting keeps
            // its serialized value.
            if (tactics = FindObjectOfType<AltarTactics>())
            {
                Vector2 pos = transform.position;
                shooting = tactics.GetIsAltarShootLane(pos);
            }

            // An enhanced altar needs Shooter and Animator components, because both are fetched
            // without a null check.
            GetComponent<Shooter>().enabled = shooting;
            GetComponent<Animator>().SetBool("isFire", shooting);

            StartCoroutine(Generate());

        }
        else
        {
            audioManager.Play("altar spawn 01");
            while (canGenerate)
            {
                // Random.Range with floats includes both ends, so a timeBetweenDread of 5 gives a
                // wait of 4 to 7 seconds.
                float randTime = Random.Range(timeBetweenDread - 1, timeBetweenDread + 2);
                yield return new WaitForSeconds(randTime);
                defender.AddDread(dreadAmount);
                FindObjectOfType<LevelController>().AddDread(dreadAmount);

                audioManager.ChangePitch("altar spawn 02", Random.Range(0.7f, 1.1f));
                audioManager.Play("altar spawn 02");

            }
        }

    }

    IEnumerator Generate()
    {
        // The flags are checked once per pass, so a pass that is already waiting still pays out its
        // dread unless the coroutine is stopped. An altar stopped by stopGeneratingDread stays
        // stopped.
        while (!shooting && canGenerate)
        {
            float randTime = Random.Range(timeBetweenDread - 1, timeBetweenDread + 2);
            yield return new WaitForSeconds(randTime);
            defender.AddDread(dreadAmount);
            FindObjectOfType<LevelController>().AddDread(dreadAmount);

            audioManager.ChangePitch("altar spawn 02", Random.Range(0.7f, 1.1f));
            audioManager.Play("altar spawn 02");

        }

    }

    /// <summary>
    /// A plain altar has no Shooter and keeps generating from its own loop.
    /// </summary>
    public void SetShooting(bool shoot)
    {
        if(enhanced && shooting != shoot)
        {
            shooting = shoot;
            GetComponent<Shooter>().enabled = shooting;
            GetComponent<Animator>().SetBool("isFire", shooting);

            // This ends the running Generate loop so that only one exists. The new loop exits at
            // once if shooting is now true.
            StopAllCoroutines();
            StartCoroutine(Generate());
           
        }
        
    }
    public bool GetShooting()
    {
        return shooting;
    }

    public void SetDreadSpawnTime(float newDreadTime)
    {
        timeBetweenDread = newDreadTime;
    }

    public void stopGeneratingDread()
    {
        // Stopping coroutines cuts short a wait in progress, and clearing canGenerate stops both
        // loops from passing their check again.
        StopAllCoroutines();
        canGenerate = false;
    }

}
