/*
 * Runs an in-game tutorial woven into a dialogue. StartDialogue queues the dialogue's sentences
 * and types them out one character per frame with blip sounds. AdvanceTutorial walks a step
 * counter that reveals tutorial objects and shows the next sentence. Steps advance on timers from
 * TakeNextStep and NextStep, on outside calls to AdvanceTutorial, or once through Update when the
 * spawner reports three altars. DisplayNextSentence stops every coroutine on this component, so a
 * step's timer has to start after that step's sentence is shown.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class InGameDialogueManager : MonoBehaviour
{
    /// <summary>
    /// Shared by TypeSentence and DialogueSounds; the sound loop keeps running only while this
    /// stays true.
    /// </summary>
    private bool playSounds;
    [SerializeField] public TextMeshProUGUI dialogueText;
    [SerializeField] private Queue<string> sentences;

    [SerializeField] public GameObject dialogueBox;
    private AudioManager audioManager;

    [SerializeField] private float tut1Wait = 3f;
    [SerializeField] private float tut2Wait = 3f;
    [SerializeField] private float tut3Wait = 3f;
    [SerializeField] private float tut4Wait = 3f;
    [SerializeField] private float tut5Wait = 3f;


    [SerializeField] private GameObject tut1;
    [SerializeField] private GameObject tut2;
    [SerializeField] private GameObject tut3;
    [SerializeField] private GameObject tut4;
    [SerializeField] private GameObject tut5;
    /// <summary>
    /// Selects the case AdvanceTutorial runs next; steps 0 to 5 increment it, but step 6 leaves it
    /// unchanged, so any later call repeats step 6.
    /// </summary>
    [SerializeField] private int tutorialStep;
    [SerializeField] private DefenderSpawner defSpawner;
    private bool reachedThreeAltars;

    // Start is called before the first frame update
    private void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        sentences = new Queue<string>();
    }

    public void StartDialogue(Dialogue dialogue)
    {
        StartCoroutine(StartDialogueEvent(dialogue));
    }

    /// <summary>
    /// Shows tut when it is assigned, then waits tutWait seconds before advancing, or advances at
    /// once when tutWait is zero or negative.
    /// </summary>
    public void TakeNextStep(GameObject tut, float tutWait)
    {
        if (tut)
        {
            print("there was a gameobject");
            tut.SetActive(true);
        }
        if (tutWait > 0) {
            print("Using time");
            StartCoroutine(NextStep(tutWait));
        } else {
            print("not using time");
            AdvanceTutorial();
        }
    }

    /// <summary>
    /// The queue is cleared first so sentences left from an earlier dialogue are dropped; the box
    /// is activated between two 0.1 s waits.
    /// </summary>
    private IEnumerator StartDialogueEvent(Dialogue dialogue)
    {
        float waitTime = 0.1f;
        sentences.Clear();

        // Animate dialoguebox in 
        yield return new WaitForSeconds(waitTime);
        dialogueBox.SetActive(true);
        yield return new WaitForSeconds(waitTime);

        foreach (var sentence in dialogue.sentences) sentences.Enqueue(sentence);

        DisplayNextSentence();
        // The first step's timer starts after the first sentence, which would stop it.
        AdvanceTutorial();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            StartCoroutine(EndDialogue());
            return;
        }

        var sentence = sentences.Dequeue();

        // This stops the previous sentence's typing and sound loop, and also any pending NextStep
        // timer.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    private IEnumerator TypeSentence(string sentence)
    {
        // for animation
        dialogueText.text = string.Empty;
        playSounds = true;
        StartCoroutine(DialogueSounds());

        // One character per frame, so a 40-letter sentence takes 40 frames.
        foreach (var letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            yield return null;
        }

        playSounds = false;
    }

    /// <summary>
    /// Replays the blip at a random pitch between 0.8 and 1.2, every 0.07 to 0.15 seconds, until
    /// playSounds turns false.
    /// </summary>
    private IEnumerator DialogueSounds()
    {
        while (playSounds)
        {
            audioManager.Play("dialogue04");

            audioManager.ChangePitch("dialogue04", Random.Range(0.8f, 1.2f));

            yield return new WaitForSeconds(Random.Range(0.07f, 0.15f));
        }
    }

    /// <summary>
    /// The text clears at once, and the box is deactivated one second after the fadeOut flag is
    /// set.
    /// </summary>
    private IEnumerator EndDialogue()
    {
        playSounds = false;
        dialogueBox.GetComponent<Animator>().SetBool("fadeOut", true);
        dialogueText.text = string.Empty;

        yield return new WaitForSeconds(1f);

        dialogueBox.SetActive(false);
    }

    public void AdvanceTutorial()
    {
        switch (tutorialStep)
        {
            case 0:
                tutorialStep++;
                TakeNextStep(tut1, tut1Wait);
                break;
            // Steps 1 and 2 show their sentence before TakeNextStep, so the timer it starts is not
            // stopped by DisplayNextSentence.
            case 1:
                tutorialStep++;
                DisplayNextSentence();
                TakeNextStep(tut2, tut2Wait);
                break;
            case 2:
                tutorialStep++;
                DisplayNextSentence();
                TakeNextStep(tut3, tut3Wait);
                break;
            // Step 3 starts no timer; it waits for an outside AdvanceTutorial call or the
            // three-altar check in Update.
            case 3:
                tutorialStep++;
                tut4.GetComponent<BoxCollider2D>().enabled = true;
                tut5.GetComponent<BoxCollider2D>().enabled = false;
                FindObjectOfType<DefenderSpawner>().tutorial2 = true;
                DisplayNextSentence();
                break;
            // Step 4 starts the real level through LevelController and shows tut3 again.
            case 4:
                FindObjectOfType<LevelController>().startLevel();
                tutorialStep++;
                tut5.GetComponent<BoxCollider2D>().enabled = true;
                tut3.SetActive(true);
                DisplayNextSentence();
                break;
            // Step 5 hides tut3 and schedules step 6 after 10.5 seconds, once its sentence is
            // already shown.
            case 5:
                DisplayNextSentence();
                tut3.SetActive(false);
                tutorialStep++;
                StartCoroutine(NextStep(10.5f));
                break;
            // Final step: shows the closing sentence and destroys this manager 6 seconds later.
            case 6:
                DisplayNextSentence();
                Destroy(gameObject, 6f);
                break;
            default:
                break;
        }
    }

    IEnumerator NextStep(float waitTime)
    {
        print("got to coroutine with " + waitTime + " seconds");
        yield return new WaitForSeconds(waitTime);
        print("advancing..");
        AdvanceTutorial();
    }

    public int GetTutorialStep()
    {
        return tutorialStep;
    }

    /// <summary>
    /// reachedThreeAltars makes this fire only once; the advance comes one second later and acts on
    /// whatever step is current then.
    /// </summary>
    void Update()
    {
        if (defSpawner.GetAltarCount() == 3 && !reachedThreeAltars)
        {
            StartCoroutine(NextStep(1f));
            reachedThreeAltars = true;
        }
    }

}
