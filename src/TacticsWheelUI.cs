/*
 * Runs a radial tactics wheel made of paired slices. On enable it plays sounds and animates the
 * slices in one after another. CheckTactics marks which slice of each pair (0/1, 2/3, 4/5, 6/7)
 * matches a lane's current settings, and StartExit applies every selected slice. Closing waits for
 * the game to unpause, then reports to TacticsWheelPopup, which also receives each chosen slice
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TacticsWheelUI : MonoBehaviour
{
    [SerializeField] TacticsSlice[] tacSlices;
    [SerializeField] bool tacBoneLow = false;
    [SerializeField] bool tacIceball = false;
    [SerializeField] bool tacBackline = false;
    [SerializeField] bool tacAltar = false;

    [SerializeField]GameObject laneHighlight;

    /// <summary>
    /// Reused as a running index in StartExit, so after each exit it equals the slice count.
    /// </summary>
    [SerializeField] int currentSlice = 0;

    [Header("Audio")]
    [SerializeField] string openSFX;
    [SerializeField] string selectSFX;
    AudioManager am;
    PauseMenuScript pause;



    void Start()
    {


    }
    void Awake()
    {
        // Awake runs before OnEnable, so am is already set when OnEnable plays sounds.
        pause = FindObjectOfType<PauseMenuScript>();
        am = FindObjectOfType<AudioManager>();

    }
    void Update()
    {

    }

    private void OnEnable()
    {
        am.Play(openSFX);
        am.Play("slomo01");
        StartCoroutine(EnableInARow());
        am.ChangePitch(openSFX, 1.1f);
    }


    public void StartExit()
    {
        currentSlice = 0;
        // A slice's position in tacSlices is the number passed to ActivateTactic, so the array
        // order must match the 0 to 7 mapping there. If both slices of a pair are selected, both
        // activate and the odd one's false value is the one that stays.
        foreach (TacticsSlice tSlice in tacSlices)
        {


            if (tSlice.HasBeenSelected())
            {
                ActivateTactic(currentSlice);
                tSlice.GetComponent<Animator>().SetBool("selected", true); //play animation with board open state.
                tSlice.SetSelected();
                print("TRIGGERED SELECTEDEDDD FOR " + currentSlice + " SLICEEEEEEEEEEE!");
            }
            else
            {
                tSlice.GetComponent<Animator>().SetTrigger("exit");
                print("TRIGGERED exit FOR " + currentSlice + " SLICEEEEEEEEEEE!");
            }
            currentSlice++;
        }

        StartCoroutine(WaitForExit());
    }

    IEnumerator WaitForExit()
    {
        print("started coroutine " );
        // Polls once per frame while paused. The realtime wait below still lasts 0.6 s under slow
        // motion or a zero time scale.
        while (pause.isPaused)
        {
            yield return null;
        }
        am.Play(openSFX);
        am.ChangePitch(openSFX, 0.75f);
        am.Play("slomo02");
        yield return new WaitForSecondsRealtime(0.6f);
        FindObjectOfType<TacticsWheelPopup>().ExitFinished(true);

    }
    private void OnDisable()
    {

    }

    IEnumerator EnableInARow()
    {
        // Each slice clears its activation, then enters at four times animator speed, starting
        // 0.015 s of real time after the one before. With 8 slices, the last starts about 0.105 s
        // after the first.
        foreach (TacticsSlice tSlice in tacSlices)
        {

            tSlice.RemoveActivation();
            tSlice.GetComponent<Animator>().speed = 4;
            tSlice.GetComponent<Animator>().SetTrigger("enter");
            yield return new WaitForSecondsRealtime(0.015f);


        }

    }

    public void CheckTactics(Vector2 lanePos)
    {
        // The bone pair is set even when no SkellyTacticsButton exists, using the flag's last
        // value, while the other pairs change only when their component is found. With all four
        // components present, at least eight slices are needed.
        if (FindObjectOfType<SkellyTacticsButton>())
        {
            tacBoneLow = FindObjectOfType<SkellyTacticsButton>().GetIsBoneLowLane(lanePos);
        }
        if (tacBoneLow)
        {
            tacSlices[0].SetSelected();
            tacSlices[1].OffSelected();
        }
        else
        {
            tacSlices[1].SetSelected();
            tacSlices[0].OffSelected();
        }
        if (FindObjectOfType<DarkWizButton>()) 
        {
            tacIceball = FindObjectOfType<DarkWizButton>().GetIsIce(lanePos);

            if (tacIceball)
            {
                tacSlices[2].SetSelected();
                tacSlices[3].OffSelected();
            }
            else
            {
                tacSlices[3].SetSelected();
                tacSlices[2].OffSelected();
            }
        }
        if (FindObjectOfType<CharmerTacticsSwitcher>())
        {
            tacBackline = FindObjectOfType<CharmerTacticsSwitcher>().GetIsBacklineLane(lanePos);

            if (tacBackline)
            {
                tacSlices[4].SetSelected();
                tacSlices[5].OffSelected();
            }
            else
            {
                tacSlices[5].SetSelected();
                tacSlices[4].OffSelected();
            }
        }
        if (FindObjectOfType<AltarTactics>())
        {
            tacAltar = FindObjectOfType<AltarTactics>().GetIsAltarShootLane(lanePos);

            if (tacAltar)
            {
                tacSlices[6].SetSelected();
                tacSlices[7].OffSelected();
            }
            else
            { 
                tacSlices[7].SetSelected();
                tacSlices[6].OffSelected();
            }
        }
    }


    void ActivateTactic(int number)
    {
        if (number == 0) {

            tacBoneLow = true;
            print("Throw low activated! ");
        }
        if (number == 1)
        {
            tacBoneLow = false;
            print("Throw high activated! ");

        }
        if (number == 2)
        {
            tacIceball = true;

            print("iceball activated! ");

        }
        if (number == 3)
        {
            tacIceball = false;
            print("Fireball activated! ");

        }
        if (number == 4)
        {
            tacBackline = true;
        }
        if (number == 5)
        {
            tacBackline = false;
        }
        if (number == 6)
        {
            tacAltar = true;
        }
        if (number == 7)
        {
            tacAltar = false;
        }
        // Even numbers set a flag true and odd numbers set it false. Numbers outside 0 to 7 change
        // no flag but are still passed to SetTactic.
        FindObjectOfType<TacticsWheelPopup>().SetTactic(number);
    }

}
