/*
 * Opens a tactics wheel when the left mouse button is held for 0.225 s over the play rows, slows
 * time while it is open, and closes it on release. Update runs a small state machine on
 * startedCoroutine, coroutineFinished and startedExit. WaitForTacticsWheel shows the wheel and
 * ExitTactics starts the close. A caller of ExitFinished then lets FinishExitTimer restore time
 * and clear the flags. SetTactic applies a chosen tactic to the clicked row, or to all rows while
 * Shift is held, and in the level 3 tutorial picks and clicks also advance the dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TacticsWheelPopup : MonoBehaviour
{

    [SerializeField] private GameObject tacticalWheel;
    /// <summary>
    /// 99 marks that no tactic has been chosen yet; SetTactic stores 0 to 7.
    /// </summary>
    [SerializeField] private int selectedTacticNumber = 99;
    [SerializeField] private GameObject laneOverlay;
    [SerializeField] private GameObject allOverlay;
    [SerializeField] private bool startedCoroutine;
    [SerializeField] private bool coroutineFinished;
    [SerializeField] private bool exitFinished;
    [SerializeField] private bool startedExit;
    /// <summary>
    /// This is the raw world point of the press that opened the wheel, and SetTactic snaps it to
    /// find the row.
    /// </summary>
    [SerializeField] private Vector2 squareClicked;

    [Header("Lvl 3 Tutorial stuff")]
    [SerializeField] public bool lvl3Tutorial;
    [SerializeField] private bool step1;
    [SerializeField] private bool step2;

    private PauseMenuScript pause;
    private DialogueManager2 dm;

    // Start is called before the first frame update
    void Start()
    {
        pause = FindObjectOfType<PauseMenuScript>();
        dm = FindObjectOfType<DialogueManager2>();
    }

    /// <summary>
    /// Outside the level 3 tutorial, each enable puts every unit type back in the states
    /// ResetTactics sets.
    /// </summary>
    void OnEnable()
    {
        if(!lvl3Tutorial)
        {
            ResetTactics();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the wheel is open, holding Shift with the button down swaps the single-row overlay
        // for the all-rows overlay, matching the Shift branch in SetTactic.
        if(laneOverlay.activeSelf && ShiftIsHeld() && Input.GetMouseButton(0))
        {
            laneOverlay.SetActive(false);
            allOverlay.SetActive(true);
        }

        // This swaps back once Shift is released, but only after the wheel has opened and not
        // during the close, so the exiting overlay is not shown again.
        if (coroutineFinished && !laneOverlay.activeSelf && !ShiftIsHeld() && Input.GetMouseButton(0) && !startedExit)
        {
            laneOverlay.SetActive(true);
            allOverlay.SetActive(false);
        }

        // A new press starts only once the last cycle's flags are cleared: by an early release
        // below, or at the end of FinishExitTimer or GameLostWinExit.
        if (Input.GetMouseButton(0) && !startedCoroutine)
        {
            Debug.Log("Pressed left click.");
            StartCoroutine(WaitForTacticsWheel());
            startedCoroutine = true;
            coroutineFinished = false;
            squareClicked = GetSquareClicked();
        }

        // Left mouse button (mouse up event)
        if (Input.GetMouseButtonUp(0) && startedCoroutine)
        {
            // Check if timer ran its course or if I only clicked left click once
            if (coroutineFinished)
            {
                Debug.Log("hiding tactics wheel");
                // This keeps a second release from starting the exit again before FinishExitTimer
                // clears the flags.
                if(!startedExit)
                {
                    ExitTactics();
                }
            }
            else
            {
                // else doesn't show tactical wheel and stops co-routine
                StopAllCoroutines();
                Debug.Log("stopped couroutine");
                startedCoroutine = false;
            }
        }

        if(lvl3Tutorial)
        {
            // Each tutorial step fires once, guarded by its own flag, and moves the dialogue on by
            // one sentence.
            if(selectedTacticNumber == 0 && !step1)
            {
                step1 = true;
                dm.TutorialForward();
                dm.DisplayNextSentence();
            }

            // Step 2 needs tactic 1 picked while Shift is still held, with neither the 0.7 row nor
            // the 3.1 row reporting low bones.
            if(selectedTacticNumber == 1 && !step2 && ShiftIsHeld() && !FindObjectOfType<SkellyTacticsButton>().GetIsBoneLowLane(new Vector2(0f, 0.7f)) && !FindObjectOfType<SkellyTacticsButton>().GetIsBoneLowLane(new Vector2(0f, 3.1f)))
            {
                step2 = true;
                dm.TutorialForward();
                dm.DisplayNextSentence();
            }

            // Step 8
            if(dm.GetTutorialStep() == 8)
            {
                // At tutorial step 8, picking either tactic 0 or 1 without completing step 2 shows
                // the Shift hint.
                if(selectedTacticNumber == 1 || selectedTacticNumber == 0)
                {
                    if(!step2)
                    {
                        dm.shiftPrompt.SetActive(true);
                    }
                }
            }
        }
    }

    public void ExitTactics()
    {
        // This only starts the closing animations; the wheel and the time scale stay as they are
        // until ExitFinished runs FinishExitTimer.
        laneOverlay.GetComponent<Animator>().SetTrigger("exit");
        allOverlay.SetActive(false);
        tacticalWheel.GetComponent<TacticsWheelUI>().StartExit();
        startedExit = true;
    }

    public void ExitFinished(bool finished)
    {
        // FinishExitTimer sets this back to false when it ends.
        exitFinished = finished;
        StartCoroutine(FinishExitTimer());
    }

    /// <summary>
    /// Closes at once for game end. It stops a wheel still waiting to open, restores time scale and
    /// clears every flag without waiting for animations or pause.
    /// </summary>
    public void GameLostWinExit()
    {
        StopAllCoroutines();
        allOverlay.SetActive(false);
        startedExit = true;
        exitFinished = true;
        Time.timeScale = 1f;
        laneOverlay.GetComponent<Animator>().speed = 1f;
        startedExit = false;
        coroutineFinished = false;
        startedCoroutine = false;
        // The end state matches the end of FinishExitTimer, so the next press starts a new wheel.
        tacticalWheel.SetActive(false);
        exitFinished = false;
        laneOverlay.SetActive(false);
    }

    private IEnumerator FinishExitTimer()
    {
        // This waits out the pause menu before touching the time scale, so the restore does not
        // happen while paused.
        while(pause.isPaused)
        {
            yield return null;
        }
        Time.timeScale = 1f;
        laneOverlay.GetComponent<Animator>().speed = 1f;
        // This wait runs at normal time scale, and until the flags clear, new presses and releases
        // are ignored.
        yield return new WaitForSeconds(0.2f);
        startedExit = false;
        coroutineFinished = false;
        startedCoroutine = false;
        tacticalWheel.SetActive(false);
        exitFinished = false;
        laneOverlay.SetActive(false);
    }

    public bool ShiftIsHeld()
    {
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The states set here equal the Shift branch of tactics 1, 3, 4 and 7. Each type is skipped
    /// when no controller of it is in the scene.
    /// </summary>
    public void ResetTactics()
    {
        if(FindObjectOfType<SkellyTacticsButton>())
        {
            FindObjectOfType<SkellyTacticsButton>().SwitchAllSkellyStates(true);
        }
        if(FindObjectOfType<DarkWizButton>())
        {
            FindObjectOfType<DarkWizButton>().SwitchAllWizardStates(true);
        }
        if(FindObjectOfType<CharmerTacticsSwitcher>())
        {
            FindObjectOfType<CharmerTacticsSwitcher>().SwitchAllCharmers(true);
        }
        if(FindObjectOfType<AltarTactics>())
        {
            FindObjectOfType<AltarTactics>().SetAllAltarShoot(false);
        }
    }

    public void SetTactic(int number)
    {
        // The row comes from where the button was first pressed, not from where it is released.
        Vector2 lanePos = SnapToGrid(squareClicked);
        selectedTacticNumber = number;

        // Numbers pair up per controller: 0/1 SkellyTacticsButton, 2/3 DarkWizButton, 4/5
        // CharmerTacticsSwitcher, 6/7 AltarTactics. With Shift the all-units call is used; for
        // SkellyTacticsButton and DarkWizButton its boolean is the opposite of the single-row
        // call, and for the other two it is the same. The matching controller must be in the
        // scene, because it is used without a check.
        if(number == 0)
        {
            // Skelly
            FindObjectOfType<AudioManager>().Play("skellytaclow");
            if(ShiftIsHeld())
            {
                FindObjectOfType<SkellyTacticsButton>().SwitchAllSkellyStates(false);
            }
            else
            {
                FindObjectOfType<SkellyTacticsButton>().SetBoneLow(lanePos, true);
            }
        }

        if(number == 1)
        {
            // Skelly
            FindObjectOfType<AudioManager>().Play("skellytachigh");
            if (ShiftIsHeld())
            {
                FindObjectOfType<SkellyTacticsButton>().SwitchAllSkellyStates(true);
            }
            else
            {
                FindObjectOfType<SkellyTacticsButton>().SetBoneLow(lanePos, false);
            }
        }

        if (number == 2)
        {
            // Wizard
            FindObjectOfType<AudioManager>().Play("magehigh");
            if (ShiftIsHeld())
            {
                FindObjectOfType<DarkWizButton>().SwitchAllWizardStates(false);
            }
            else
            {
                FindObjectOfType<DarkWizButton>().SetIce(lanePos, true);
            }
        }

        if (number == 3)
        {
            // Wizard
            FindObjectOfType<AudioManager>().Play("magelow");
            if (ShiftIsHeld())
            {
                FindObjectOfType<DarkWizButton>().SwitchAllWizardStates(true);
            }
            else
            {
                FindObjectOfType<DarkWizButton>().SetIce(lanePos, false);
            }
        }

        if (number == 4)
        {
            // Goblin
            // CharmerTacticsSwitcher
            FindObjectOfType<AudioManager>().Play("goblow");
            if (ShiftIsHeld())
            {
                FindObjectOfType<CharmerTacticsSwitcher>().SwitchAllCharmers(true);
            }
            else
            {
                FindObjectOfType<CharmerTacticsSwitcher>().SetBackline(lanePos, true);
            }
        }
        if (number == 5)
        {
            // Goblin
            // CharmerTacticsSwitcher
            FindObjectOfType<AudioManager>().Play("gobhigh");
            if (ShiftIsHeld())
            {
                FindObjectOfType<CharmerTacticsSwitcher>().SwitchAllCharmers(false);
            }
            else
            {
                FindObjectOfType<CharmerTacticsSwitcher>().SetBackline(lanePos, false);
            }
        }

        if (number == 6)
        {
            // Altar
            FindObjectOfType<AudioManager>().Play("e altar spawn");
            if (ShiftIsHeld())
            {
                FindObjectOfType<AltarTactics>().SetAllAltarShoot(true);
            }
            else
            {
                FindObjectOfType<AltarTactics>().SetAltarShoot(lanePos, true);
            }
        }
        if(number == 7)
        {
            // Altar
            FindObjectOfType<AudioManager>().Play("ealtarhigh");
            if (ShiftIsHeld())
            {
                FindObjectOfType<AltarTactics>().SetAllAltarShoot(false);
            }
            else
            {
                FindObjectOfType<AltarTactics>().SetAltarShoot(lanePos, false);
            }
        }
    }

    /// <summary>
    /// This returns the unsnapped world point under the cursor, taken from the main camera.
    /// </summary>
    private Vector2 GetSquareClicked()
    {
        // Get mouse position in screen space
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        // Convert screen position to world position
        Vector2 worldPos = Camera.main.ScreenToWorldPoint(mousePos);

        return worldPos;
    }

    /// <summary>
    /// Rounds x to the nearest whole unit and puts y on one of five row centres: 0.7, 1.3, 1.9, 2.5
    /// or 3.1, with bounds at 1.017, 1.617, 2.217 and 2.817. For example, (4.6, 2.0) gives (5,
    /// 1.9), and y 2.9 gives 3.1. Mathf.RoundToInt rounds a half to the even integer, so x 2.5
    /// gives 2.
    /// </summary>
    private Vector2 SnapToGrid(Vector2 rawWorldPos)
    {
        float x = Mathf.RoundToInt(rawWorldPos.x);
        float y = 0.7f;
        if (rawWorldPos.y < 1.017f)
        {
            y = 0.7f;
        }
        if (rawWorldPos.y >= 1.017f && rawWorldPos.y < 1.617f)
        {
            y = 1.3f;
        }
        if (rawWorldPos.y >= 1.617f && rawWorldPos.y < 2.217f)
        {
            y = 1.9f;
        }
        if (rawWorldPos.y >= 2.217f && rawWorldPos.y < 2.817f)
        {
            y = 2.5f;
        }
        if (rawWorldPos.y >= 2.817f)
        {
            y = 3.1f;
        }
        return new Vector2(x, y);
    }

    private IEnumerator WaitForTacticsWheel()
    {
        Debug.Log("started couroutine");
        // Initialize tacticWheel to mouse position
        tacticalWheel.transform.position = GetSquareClicked();
        // A press above 3.5 or below 0.3 ends here. coroutineFinished stays false, so the release
        // takes the stop branch in Update and clears startedCoroutine.
        if (tacticalWheel.transform.position.y < 0.3f || tacticalWheel.transform.position.y > 3.5f)
        {
            // return early so it doesnt show tactical wheel
            yield break;
        }

        if (lvl3Tutorial)
        {
            // In the tutorial only the middle row, from 1.62 to 2.21, opens the wheel, except at
            // step 8.
            if (tacticalWheel.transform.position.y < 1.62f || tacticalWheel.transform.position.y > 2.21f)
            {
                if (dm.GetTutorialStep() != 8)
                {
                    // return early so it doesnt show tactical wheel
                    yield break;
                }
            }
        }

        // A release before this wait ends counts as a plain click and cancels the wheel in Update.
        yield return new WaitForSeconds(0.225f); // Wait

        coroutineFinished = true;

        // Show tacticalWheel
        tacticalWheel.SetActive(true);
        Debug.Log("Activated tactics wheel.");

        // TacticsUI select what tactics are highlighted
        Vector2 snapped = SnapToGrid(tacticalWheel.transform.position);
        tacticalWheel.GetComponent<TacticsWheelUI>().CheckTactics(snapped);
        
        // Show lane overlay
        laneOverlay.GetComponent<Animator>().SetTrigger("enter");
        // This moves the overlay onto the snapped row and keeps its x.
        laneOverlay.transform.position = new Vector2(laneOverlay.transform.position.x, snapped.y);
        // Animator speed 4 at time scale 0.25 plays the enter animation at its normal rate, since
        // 4 × 0.25 = 1; FinishExitTimer undoes both.
        laneOverlay.SetActive(true);

        // increase speed of enter animation to match time slow down
        laneOverlay.GetComponent<Animator>().speed = 4f;
        // Slow down time
        Time.timeScale = 0.25f;

        if(lvl3Tutorial)
        {
            // Opening the wheel at tutorial step 1 moves the dialogue on.
            if (dm.GetTutorialStep() == 1)
            {
                dm.TutorialForward();
                dm.DisplayNextSentence();
            }
        }
    }
}
