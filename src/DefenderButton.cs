/*
 * Drives one selectable defender button in the placement bar: each frame it checks whether the
 * player has enough dread and whether the button is off cooldown, and only when both hold can a
 * click or hotkey select it. Selecting clears every other button's active state and hands the
 * prefab to the DefenderSpawner, which calls StartCooldown back on all buttons after a placement.
 * The cooldown runs in a coroutine that sets onCoolDown, while Update shrinks a mask over the icon
 * in step with the remaining time. The flashed flag is shared between the coroutine and the dread
 * check so the ready flash plays once per cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DefenderButton : MonoBehaviour
{
    [SerializeField] string hotkey;
    [SerializeField] bool allowedInStart;
    [SerializeField] Defender defenderPrefab;
    [SerializeField] bool active;
    [SerializeField] Sprite thisSprite;
    [SerializeField] Sprite HLSprite;
    [SerializeField] GameObject selectedSprite;
    [SerializeField] int dreadCost;
    [SerializeField] TextMeshProUGUI text;
    [SerializeField] Animator textAnimator;
    [SerializeField] DreadDisplay dreadDisplay;
    [SerializeField] bool onCoolDown;
    [SerializeField] bool enoughDreadToDrop;
    [SerializeField] public bool canDrop;
    [SerializeField] float cooldownTime = 5f;
    [SerializeField] float OGcooldownTime;
    bool flashed;

    [Header("Audio")]
    [SerializeField] string hoverSFX;
    [SerializeField] string clickSFX;
    [SerializeField] string errorSFX;
    [SerializeField] Transform mask;
    [SerializeField] float maskOgSize;
    [SerializeField] Animator maskAnimator;

    [Header("Tooltip desc")]
    [TextArea(3, 10)]
    [SerializeField] string description;
    [SerializeField] Vector2 tooltipOffset;

    AudioManager audioManager;
    Animator anim;
    TooltipScript tooltipScript;

    KeyCode keyc;

    PauseMenuScript pause;

    // Start is called before the first frame update
    void Start()
    {
        pause = FindObjectOfType<PauseMenuScript>();

        // The mask's full height is stored before it is collapsed to zero, because Update scales
        // it back as a fraction of this value.
        maskOgSize = mask.transform.localScale.y;
        mask.transform.localScale = new Vector3(1, 0, 1);

        tooltipScript = FindObjectOfType<TooltipScript>();

        OGcooldownTime = cooldownTime;

        dreadDisplay = FindObjectOfType<DreadDisplay>();
        thisSprite = GetComponent<SpriteRenderer>().sprite;
        anim = GetComponent<Animator>();
        audioManager = FindObjectOfType<AudioManager>();

        dreadCost = defenderPrefab.GetDreadCost();

        // hotkey must be the exact name of a KeyCode member, for example "Alpha1"; any other text
        // makes Enum.Parse throw here.
        keyc = (KeyCode)System.Enum.Parse(typeof(KeyCode), hotkey);

        // Buttons not allowed at the start begin locked behind a full cooldown.
        if (!allowedInStart)
        {
            StartCoroutine(CooldownTimer());
        }

    }

    /// <summary>
    /// Returns the button to its unselected look; the prefab held by the spawner is not cleared
    /// here.
    /// </summary>
    public void SwitchOffActive()
    {
        selectedSprite.GetComponent<SpriteRenderer>().enabled = false;
        active = false;
        GetComponent<SpriteRenderer>().sprite = thisSprite;
        textAnimator.SetBool("hover", false);
    }


    void OnMouseDown()
    {
        if(!pause.isPaused)
        SelectButton();

    }

    private void SelectButton()
    {
        // canDrop is recomputed by checkDreadSituation each Update, so it needs enough dread and
        // no running cooldown.
        if (canDrop)
        {
            //if enough dread to drop
            TurnOtherButtonsGray();
            // Clears active on every button, this one included, before active is set below, so
            // only one button stays highlighted.
            TurnOffActives();
            active = true;
            anim.SetBool("hover", true);
            textAnimator.SetBool("hover", true);

            GetComponent<SpriteRenderer>().sprite = HLSprite;
            selectedSprite.GetComponent<SpriteRenderer>().enabled = true;
            FindObjectOfType<DefenderSpawner>().SetSelectedDefender(defenderPrefab);
            FindObjectOfType<HoverHighlightScript>().EnableHighlight();
            audioManager.Play(clickSFX);
            audioManager.ChangePitch(clickSFX, UnityEngine.Random.Range(0.8f, 1.2f));

        }
        else
        {
            //not enough dread to drop
            audioManager.Play(errorSFX);

            // During a cooldown only the error sound plays; the dread display flashes red only
            // when dread is what is lacking.
            if (!onCoolDown)
            {
                dreadDisplay.FlashRed();
            }

        }
    }

    private void TurnOffActives()
    {
        DefenderButton[] defenderButtons = FindObjectsOfType<DefenderButton>();
        foreach (DefenderButton button in defenderButtons)
        {
            button.SwitchOffActive();
            button.anim.SetBool("hover", false);
            this.SwitchOffActive();
        }
    }

    private void OnMouseEnter()
    {
        if (!pause.isPaused && !active)
        {
            audioManager.Play(hoverSFX);
            audioManager.ChangePitch(hoverSFX, UnityEngine.Random.Range(0.8f, 1.2f));
        }
    }

    void OnMouseOver() 
    {
        if(!pause.isPaused)
        {
            tooltipScript.ShowTooltip(new Vector2(transform.position.x + tooltipOffset.x, 
                                                  transform.position.y + tooltipOffset.y), description);
            // The highlight is only swapped on hover for an unselected button; a selected one
            // already shows it.
            if (!active)
            {
                GetComponent<SpriteRenderer>().sprite = HLSprite;
                anim.SetBool("hover", true);
                textAnimator.SetBool("hover", true);
            }
                
        }

    }

    void OnMouseExit()
    {
        tooltipScript.HideTooltip();
        // An active button keeps its highlight after the mouse leaves, until SwitchOffActive runs.
        if (!active)
        {
            GetComponent<SpriteRenderer>().sprite = thisSprite;
            anim.SetBool("hover", false);
            textAnimator.SetBool("hover", false);
        }
            
    }

    public void SetBothSprites(Sprite normal, Sprite HL)
    {
        thisSprite = normal;
        HLSprite = HL;
    }

    private void TurnOtherButtonsGray()
    {
        DefenderButton[] defenderButtons = FindObjectsOfType<DefenderButton>();
        foreach (DefenderButton button in defenderButtons)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
        checkDreadSituation();

        // The hotkey makes the same pause check as OnMouseDown.
        if (Input.GetKeyDown(keyc) && !pause.isPaused) 
        {
            SelectButton();
        }

        if (canDrop)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
        }
        else
        {
            // Buttons that cannot be used are tinted grey.
            GetComponent<SpriteRenderer>().color = new Color32(160, 160, 160, 255);
        }

        if (onCoolDown)
        {
            cooldownTime = cooldownTime - Time.deltaTime;
            // This reduces to cooldownTime / OGcooldownTime times the stored height: with OG 5,
            // maskOgSize 1 and 1 second gone, cooldownTime is 4 and the mask is 0.8 tall.
            float cdPercentage = (1 - ((OGcooldownTime - cooldownTime) / OGcooldownTime)) * maskOgSize;
            // Frame time can push cooldownTime below zero before the coroutine ends, so the scale
            // is clamped at zero.
            if (cdPercentage < 0)
            {
                cdPercentage = 0;
            }
            mask.localScale = new Vector3 (1, cdPercentage, 1);
            
        }
    }


    /// <summary>
    /// The spawner calls this on every button after a placement; only the button whose prefab was
    /// placed starts its cooldown and drops its selection.
    /// </summary>
    public void StartCooldown(Defender defender)
    {

        Debug.Log(defender + " equals " + defenderPrefab);
        if (defender == defenderPrefab)
        {
            StartCoroutine(CooldownTimer());
            SetAnimHoversOff();
            SwitchOffActive();
        }
        else
        {
            return;
        }

    }

    public void SetAnimHoversOff()
    {
        // anim is only set in Start, so a call arriving before then is ignored.
        if (!anim)
        {
            return;
        }

        anim.SetBool("hover", false);
        textAnimator.SetBool("hover", false);
    }

    IEnumerator CooldownTimer()
    {
        flashed = false;
        cooldownTime = OGcooldownTime;
        
        onCoolDown = true;
        maskAnimator.SetTrigger("dark");
        // The wait is split so the ready flash can play 0.2 seconds before the button unlocks, but
        // only if dread is already enough; otherwise checkDreadSituation plays it later.
        yield return new WaitForSeconds(OGcooldownTime - 0.2f);
        if (enoughDreadToDrop)
        {
            maskAnimator.SetTrigger("flash");
            flashed = true;
        }
        yield return new WaitForSeconds(0.2f);

        onCoolDown = false;
        cooldownTime = OGcooldownTime;

    }

    /// <summary>
    /// Tints the cost text red when dread is short and sets canDrop, which gates selection and the
    /// grey tint.
    /// </summary>
    private void checkDreadSituation()
    {
        if (dreadDisplay.HaveEnoughDread(dreadCost))
        {
            enoughDreadToDrop = true;
            text.color = Color.white;
        }
        else
        {
            enoughDreadToDrop = false;
            text.color = new Color32(180, 0, 0, 255);
        }

        if (enoughDreadToDrop && !onCoolDown)
        {
            // flashed stops the ready flash repeating every frame; CooldownTimer resets it when a
            // new cooldown starts.
            if (!flashed)
            {
                maskAnimator.SetTrigger("flash");
                flashed = true;
            }
            canDrop = true;
        }
        else
        {
            canDrop = false;
        }
    }

    public void ChangeTooltipDescription(string newTooltip)
    {
        description = newTooltip;
    }

    /// <summary>
    /// Cooldowns started after this wait no time.
    /// </summary>
    public void SetCooldownsToZero()
    {
        cooldownTime = 0;
        OGcooldownTime = 0;
    }
}
