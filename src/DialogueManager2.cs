/*
 * Drives a scripted dialogue box and a step-by-step tutorial for one of three levels, picked by
 * the lvl1, lvl2 and lvl3 flags. StartDialogue loads a Dialogue's sentences into a queue, and each
 * DisplayNextSentence call shows the next one with a character-by-character reveal and looping
 * blip sounds. Level 1 moves through its steps in AdvanceTutorial, which is called from outside
 * and from timed NextStep coroutines. Levels 2 and 3 are run from Update, where mouse clicks raise
 * tutorialStep and each step turns objects, colliders and other components on or off. All flows
 * share tutorialStep and the sentence queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class DialogueManager2 : MonoBehaviour
{
    /// <summary>
    /// While true, DialogueSounds keeps looping; RevealCharacters, TypeSentence and EndDialogue set
    /// it false to end that loop.
    /// </summary>
    private bool playSounds;

    [SerializeField] private bool lvl1;
    [SerializeField] private bool lvl2;
    [SerializeField] private bool lvl3;

    [SerializeField] public TextMeshProUGUI dialogueText;

    [SerializeField] private Queue<string> sentences;

    [SerializeField] public GameObject dialogueBox;
    [SerializeField] public GameObject dialogueCanvas;

    private AudioManager audioManager;

    [SerializeField] private GameObject tut1;
    [SerializeField] private GameObject tut2;
    [SerializeField] private GameObject tut3;
    [SerializeField] private GameObject tut4;
    [SerializeField] private GameObject tut5;
    [SerializeField] private GameObject tut6;

    /// <summary>
    /// Shared step counter for all three level flows; TutorialForward and TutorialBackward change
    /// it without any bounds check.
    /// </summary>
    [SerializeField] private int tutorialStep;
    [SerializeField] private DefenderSpawner defSpawner;
    /// <summary>
    /// Set when a new sentence is assigned so RevealCharacters re-reads the character count before
    /// revealing.
    /// </summary>
    private bool hasTextChanged = false;
    /// <summary>
    /// One-shot guard so reaching three altars schedules only a single tutorial advance.
    /// </summary>
    private bool reachedThreeAltars;


    [Header ("LVL 2 stuff")]
    [SerializeField] private bool startedTutorial;
    [SerializeField] private bool startCoundown;
    [SerializeField] private GameObject dialogueArrow;
    /// <summary>
    /// Gates CheckForMouseClick; steps that need the player to act elsewhere set it false so clicks
    /// cannot skip them.
    /// </summary>
    [SerializeField] private bool clickAllowed;

    [Header ("LVL 3")]
    [SerializeField] public GameObject shiftPrompt;


    /// <summary>
    /// Counts StartDialogue calls that began a dialogue; after the first, later calls only re-show
    /// tut1.
    /// </summary>
    private int startclicks = 0;

    private Coroutine co;

    // Start is called before the first frame update
    void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        sentences = new Queue<string>();

        if(lvl1)
        {
            // tut4's collider stays off until AdvanceTutorial's step 3 turns it on.
            tut4.GetComponent<BoxCollider2D>().enabled = false;
        }

        if(lvl3)
        {
            //disable te tactic wheel on lvl3 until skelly reacts.
            FindObjectOfType<TacticsWheelPopup>().enabled = false;
        }
    }

    public void StartDialogue(Dialogue dialogue)
    {
        tut1.SetActive(true);

        // Only the first call starts the dialogue, so repeated triggers do not reload the queue.
        if(startclicks <= 0)
        {
            StartCoroutine(StartDialogueEvent(dialogue));
            startclicks++;
        }
        
    }

    IEnumerator StartDialogueEvent(Dialogue dialogue)
    {

        // Each wait lasts at least one frame, so the box appears a frame after the queue is
        // cleared and sentences load a frame later.
        float waitTime = 0.001f;
        sentences.Clear();

        print("mouseclicked!!!!!!!!!");

        yield return new WaitForSeconds(waitTime);

        dialogueBox.SetActive(true);

        yield return new WaitForSeconds(waitTime);

        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        // On an empty queue this returns before StopAllCoroutines, so the current reveal keeps
        // running while the box fades.
        if (sentences.Count == 0)
        {
            StartCoroutine(EndDialogue());
            return;
        }


        string sentence = sentences.Dequeue();

        hasTextChanged = true;
        // Stops every coroutine this component started, including the previous reveal, the sound
        // loop and any pending NextStep or arrow pause, so callers must start new timers after
        // this call.
        StopAllCoroutines();

        audioManager.Play("click");


        dialogueText.text = sentence;

        StartCoroutine(RevealCharacters(dialogueText));
    }

    IEnumerator RevealCharacters(TMP_Text textComponent)
    {
        // Force and update of the mesh to get valid information.
        textComponent.ForceMeshUpdate();


        playSounds = true;
        StartCoroutine(DialogueSounds());

        TMP_TextInfo textInfo = textComponent.textInfo;


        // The count covers every character in the text info; the loop shows one more each step.
        int totalVisibleCharacters = textInfo.characterCount; // Get # of Visible Characters
        int visibleCount = 0;

        while (true)
        {

            if (hasTextChanged)
            {
                totalVisibleCharacters = textInfo.characterCount; // Update visible character total
                hasTextChanged = false;
            }

            // Example: with 10 characters, maxVisibleCharacters goes 0 to 10, then visibleCount
            // reaches 11, sounds stop and the loop idles for 100 seconds before restarting from 0.
            if (visibleCount > totalVisibleCharacters)
            {
                playSounds = false;
                
                
                yield return new WaitForSeconds(100f);
                visibleCount=0;
            }

            textComponent.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?
            visibleCount += 1;

            // WaitForSeconds resumes on a frame, so in practice about one character appears per
            // frame.
            yield return new WaitForSeconds(0.003f);
        }
    }

    IEnumerator TypeSentence(string sentence)
    {

        dialogueText.text = string.Empty;
        playSounds = true;
        StartCoroutine(DialogueSounds());

        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;


            yield return null;
        }

        playSounds = false;
    }

    IEnumerator DialogueSounds()
    {
        while (playSounds)
        {
            audioManager.Play("dialogue04");
            // Pitch is randomized between 0.8 and 1.2, and the gap between blips between 0.07 and
            // 0.15 seconds.
            audioManager.ChangePitch("dialogue04",Random.Range(.8f, 1.2f));

            yield return new WaitForSeconds(Random.Range(0.07f, 0.15f));
        }
    }

    IEnumerator EndDialogue()
    {
        playSounds = false;

        // The text is cleared at once while the Animator fades the box; the box is deactivated one
        // second later.
        dialogueBox.GetComponent<Animator>().SetBool("fadeOut", true);
        dialogueText.text = string.Empty;

        yield return new WaitForSeconds(1f);

        dialogueBox.SetActive(false);

    }

    public void AdvanceTutorial()
    {
        // Level 1 step machine: each branch raises tutorialStep so the next call runs the
        // following branch.
        if(tutorialStep == 0)
        {
            tutorialStep++;
            DisplayNextSentence();
            tut1.SetActive(false);
            tut2.SetActive(true);
        }
        else if(tutorialStep == 1)
        {
            tutorialStep++;
            tut2.SetActive(false);
            DisplayNextSentence();
            // Started after DisplayNextSentence, which would otherwise stop it; after 5.5 seconds
            // it runs the step 2 branch on its own.
            StartCoroutine(NextStep(5.5f));
            tut6.SetActive(true);
        }
        else if (tutorialStep == 2)
        {
            tutorialStep++;
            DisplayNextSentence();
        }
        else if (tutorialStep == 3)
        {
            tutorialStep++;
            tut4.GetComponent<BoxCollider2D>().enabled = true;
            tut5.GetComponent<BoxCollider2D>().enabled = false;

            // Switches which tutorial object accepts clicks: tut4 on, tut5 off, and sets the
            // spawner's tutorial2 flag.
            FindObjectOfType<DefenderSpawner>().tutorial2 = true;
            tut6.SetActive(false);

            DisplayNextSentence();
        }
        else if (tutorialStep == 4)
        {
            FindObjectOfType<LevelController>().startLevel();
            tutorialStep++;
            tut5.GetComponent<BoxCollider2D>().enabled = true;
            tut3.SetActive(true);

            DisplayNextSentence();
        }
        else if (tutorialStep == 5)
        {
            DisplayNextSentence();
            tut3.SetActive(false);
            tutorialStep++;
            // Auto-advances to step 6 after 10.5 seconds.
            StartCoroutine(NextStep(10.5f));
        }
        else if (tutorialStep == 6)
        {
            
            // Step 6 does not raise tutorialStep; the box fades at 4.9 seconds and the manager is
            // destroyed at 6.
            DisplayNextSentence();
            StartCoroutine(BoxOutAnimDelayed());

            Destroy(this.gameObject,6f);

        }
    }

    IEnumerator BoxOutAnimDelayed()
    {
        yield return new WaitForSeconds(4.9f);
        dialogueBox.GetComponent<Animator>().SetBool("fadeOut", true);  
    }

    IEnumerator NextStep(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Re-enters the level 1 step machine after the delay, unless a DisplayNextSentence call
        // stops this coroutine first.
        AdvanceTutorial();
    }

    IEnumerator AdvanceDialogue(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        DisplayNextSentence();
        startCoundown = true;
    }

    IEnumerator ActivateLvl2()
    {
        // Shows the arrow's "3dots" state for 3 seconds before clicks are allowed and the first
        // tutorial sentence appears.
        dialogueArrow.SetActive(true);
        dialogueArrow.GetComponentInChildren<Animator>().SetBool("3dots", true);
        yield return new WaitForSeconds(3f);
        startedTutorial = true;
        clickAllowed = true;
        dialogueArrow.GetComponentInChildren<Animator>().SetBool("3dots", false);
        DisplayNextSentence();
    }

    IEnumerator SlowlyAdvanceTutorial()
    {
        yield return new WaitForSeconds(2f);
        startedTutorial = true;
        clickAllowed = true;
        dialogueArrow.GetComponentInChildren<Animator>().SetBool("3dots", false);
        DisplayNextSentence();
    }

    IEnumerator DialogArrowPause()
    {
        // Both checks use Unity's destroyed-object test, since level 2 can destroy the arrow
        // during the 1.5-second wait.
        if (dialogueArrow)
        {
            dialogueArrow.GetComponentInChildren<Animator>().SetBool("3dots", true);
            yield return new WaitForSeconds(1.5f);
            if (dialogueArrow)
            {
                dialogueArrow.GetComponentInChildren<Animator>().SetBool("3dots", false);
            }
        }
    }

    public void TutorialForward()
    {
        tutorialStep++;
    }

    public void TutorialBackward()
    {
        tutorialStep--;
    }

    public int GetTutorialStep()
    {
        return tutorialStep;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once when the spawner reports exactly three altars, advancing the level 1 tutorial
        // one second later.
        if (lvl1 && defSpawner.GetAltarCount() == 3 && !reachedThreeAltars)
        {
            StartCoroutine(NextStep(1f));
            reachedThreeAltars = true;
        }

        if(lvl3)
        {
            // The press that ends the intro and starts the tutorial does not count again here.
            if (dialogueCanvas.activeSelf && !startedTutorial)
            {
                startedTutorial = true;
                clickAllowed = true;
                dialogueArrow.SetActive(true);
            }
            else
            {
                CheckForMouseClick();
            }

            // These step checks run every frame, so each branch re-applies its state for as long
            // as the step lasts.
            if(tutorialStep == 1)
            {
                FindObjectOfType<TacticsWheelPopup>().enabled = true;
                // Clicks are blocked here, so CheckForMouseClick cannot move past step 1.
                clickAllowed = false;
                tut2.SetActive(true);
            }
            
            if(tutorialStep == 2)
            {
                tut2.SetActive(false);
            }
            
            if(tutorialStep == 3)
            {
                clickAllowed = true;
                FindObjectOfType<TacticsWheelPopup>().enabled = false;

            }
            
            if(tutorialStep == 4)
            {
                // start siamos fight, 
            }

            if(tutorialStep == 5)
            {
                // Unity's null check is true once tut3 is destroyed; the step then shows the next
                // sentence and moves to 6.
                if (tut3)
                {
                    tut3.SetActive(true);
                    tut3.transform.SetParent(tut4.transform);
                }
                else
                {
                    DisplayNextSentence();
                    tutorialStep++;
                }
                

                clickAllowed = false;

                // The GetBool guard sets crouching on tut5 and tut6 only once instead of every
                // frame.
                if (!tut5.GetComponent<Animator>().GetBool("crouching"))
                {
                    tut5.GetComponent<Animator>().SetBool("crouching", true);
                    tut6.GetComponent<Animator>().SetBool("crouching", true);
                }
                
            }

            if (tutorialStep == 6)
            {
                clickAllowed = true;
            }

            if (tutorialStep == 7)
            {
                FindObjectOfType<SkellyTacticsButton>().SwitchAllSkellyStates(false);
            }

            if (tutorialStep == 8)
            {
                clickAllowed = false;
                FindObjectOfType<TacticsWheelPopup>().enabled = true;
            }

            if(tutorialStep == 9)
            {
                clickAllowed = true;
                tut5.GetComponent<Animator>().SetBool("crouching",false);
                tut6.GetComponent<Animator>().SetBool("crouching", false);


                shiftPrompt.SetActive(false);
            }

            if(tutorialStep == 10)
            {
                clickAllowed = true;
            }

            if(tutorialStep == 13)
            {
                FindObjectOfType<AttackerSpawner>().enabled = true;
                FindObjectOfType<AttackSpawnerDirector>().enabled = true;
                clickAllowed = true;
                FindObjectOfType<LevelController>().startLevel();

                dialogueBox.GetComponent<Animator>().SetBool("fadeOut", true);
                dialogueArrow.SetActive(false);

                // Deals 250 damage to each of tut5 and tut6, then raises the step to 14 so this
                // block runs only once.
                tut5.GetComponent<HealthScript>().DoDamage(250);
                tut6.GetComponent<HealthScript>().DoDamage(250);
                
                tutorialStep++;
                FindObjectOfType<TacticsWheelPopup>().lvl3Tutorial = false;
            }

            if(tutorialStep == 14)
            {
                // Step 14 is reached the frame after step 13, so the manager is destroyed on the
                // following frame.
                Destroy(this.gameObject);
            }
        }

        if(lvl2)
        {
            StartTutorial();
            CheckForMouseClick();

            // While tut1 exists the player is held here with clicks off; once it is destroyed the
            // tutorial resumes after 2 seconds and the step becomes 3.
            if(tutorialStep == 2)
            {
                if (tut1)
                {
                    tut1.SetActive(true);
                    clickAllowed = false;
                    FindObjectOfType<LevelController>().EnableRightClicks();


                }
                else
                {
                    StartCoroutine(SlowlyAdvanceTutorial());
                    tutorialStep++;
                    StartCoroutine(DialogArrowPause());
                }
            }
            if(tutorialStep == 3)
            {
                // ends when defenders activated
            }

            if(tutorialStep == 5)
            {
                FindObjectOfType<LevelController>().startLevel();
                dialogueBox.GetComponent<Animator>().SetBool("fadeOut", true);
                // Finishes level 2: starts the level, fades the box and removes the arrow and this
                // manager.
                Destroy(dialogueArrow);
                Destroy(this.gameObject);
            }
        }
    }

    void StartTutorial()
    {
        // Only begins while the dialogue canvas is visible and the tutorial has not yet been
        // marked started.
        if (dialogueCanvas.activeSelf && !startedTutorial)
        {
            StartCoroutine(ActivateLvl2());
        }
    }

    private void CheckForMouseClick()
    {
        
        // Needs a left-click press this frame, clicks allowed and the pause menu not paused.
        if (Input.GetMouseButtonDown(0) && clickAllowed && !FindObjectOfType<PauseMenuScript>().isPaused)
        {
            tutorialStep++;
            startCoundown = true;
            DisplayNextSentence();
            // Started after DisplayNextSentence so its StopAllCoroutines does not cancel the arrow
            // pause.
            StartCoroutine(DialogArrowPause());
            
        }
    }
}
