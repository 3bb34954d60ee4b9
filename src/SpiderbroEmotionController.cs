using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps the boss between sad, angry and normal sprites and plays matching sounds. On each frame
/// where a count changes, it compares the dialogue manager's counts against the inspector
/// thresholds.
/// </summary>
public class SpiderbroEmotionController : MonoBehaviour
{
    [SerializeField] private GameObject SpiderSad;
    [SerializeField] private GameObject SpiderAngry;
    [SerializeField] private int sentencesCount;
    [SerializeField] private int triggersCount;

    [SerializeField] private int firstCheck;
    [SerializeField] private int secondCheck;

    /// <summary>
    /// The default of 99 leaves a change unused until the sentence count reaches it.
    /// </summary>
    [SerializeField] private int whenChangeToSad = 99;
    [SerializeField] private int whenChangeToAngry = 99;
    [SerializeField] private int whenChangeToNormal = 99;
    [SerializeField] private int whenChangeToSad2 = 99;
    [SerializeField] private int whenChangeToAngry2 = 99;
    [SerializeField] private int whenChangeToNormal2 = 99;

    [SerializeField] private string sadSound;
    [SerializeField] private string angrySound;
    [SerializeField] private string normalSound;

    private AudioManager am;
    private DialogueManager dm;

    [SerializeField] private bool playedSound;

    // Start is called before the first frame update
    void Start()
    {
        am = FindObjectOfType<AudioManager>();
        dm = FindObjectOfType<DialogueManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Acts only on a frame where a count changes, so each sound starts once and plays through.
        if (sentencesCount == dm.GetSentencesCount() && triggersCount == dm.GetExtraTriggerCount()) { return; }
        sentencesCount = dm.GetSentencesCount();
        triggersCount = dm.GetExtraTriggerCount();

        // First dialogue block, selected by the extra-trigger count.
        if (triggersCount == firstCheck)
        {
            // The sad sound comes one sentence after the sad sprite appears.
            if(sentencesCount == whenChangeToSad + 1)
            {
                am.Play(sadSound);
            }
            if(sentencesCount == whenChangeToSad)
            {
                SpiderAngry.SetActive(false);
                SpiderSad.SetActive(true);
            }
            if(sentencesCount == whenChangeToAngry)
            {
                SpiderAngry.SetActive(true);
                SpiderSad.SetActive(false);
                // The flag is never reset, so the delayed angry sound plays once per component.
                if (!playedSound) {
                    StartCoroutine(PlayAngryWithDelay(0.33f));
                    playedSound = true;
                }
            }
            if(sentencesCount == whenChangeToNormal)
            {
                SpiderAngry.SetActive(false);
                SpiderSad.SetActive(false);
                am.Play(normalSound);
            }
        }

        // Second dialogue block. Each sound plays on the same sentence as its sprite change, with
        // no delay.
        if (triggersCount == secondCheck)
        {
            if (sentencesCount == whenChangeToSad2)
            {
                SpiderAngry.SetActive(false);
                SpiderSad.SetActive(true);
                am.Play(sadSound);
            }
            if (sentencesCount == whenChangeToAngry2)
            {
                SpiderAngry.SetActive(true);
                SpiderSad.SetActive(false);
                am.Play(angrySound);
            }
            if (sentencesCount == whenChangeToNormal2)
            {
                SpiderAngry.SetActive(false);
                SpiderSad.SetActive(false);
                am.Play(normalSound);
            }
        }
    }
    private IEnumerator PlayAngryWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        am.Play(angrySound);
    }
}
