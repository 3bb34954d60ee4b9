/*
 * Drives one slice of the tactics wheel. On hover it plays a pitched sound, swaps to the hover
 * sprite, sets the animator's hover flag and marks itself selected for HasBeenSelected. All mouse
 * handling is skipped while the pause menu reports paused. Other code calls RemoveActivation to
 * clear the slice, and SetSelected or OffSelected to toggle an optional highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacticsSlice : MonoBehaviour
{

    [SerializeField] private GameObject prefabTest;
    [SerializeField] private bool isActiveTactic;
    [SerializeField] private bool selected;
    [SerializeField] private Sprite normalImage;
    [SerializeField] private Sprite hoverImage;
    [SerializeField] private GameObject highlight;

    private Animator anim;
    private PauseMenuScript pause;

    private AudioManager audioManager;
    [Header("Audio")]
    [SerializeField] private string hoverSFX = "dialogue03";

    // Start is called before the first frame update
    void Start()
    {
        pause = FindObjectOfType<PauseMenuScript>();
        selected = false;
        anim = GetComponent<Animator>();
        audioManager = FindObjectOfType<AudioManager>();
        // This overwrites the inspector value, so hover always plays dialogue03.
        hoverSFX = "dialogue03";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseEnter()
    {
        if(!pause.isPaused)
        {
            audioManager.Play(hoverSFX);
            // The pitch for this sound is varied between 0.8 and 1.2 right after it is played.
            audioManager.ChangePitch(hoverSFX, Random.Range(0.8f, 1.2f));
        }
    }

    /// <summary>
    /// This runs every frame while the pointer is over the slice, so selected turns true again
    /// after RemoveActivation if the pointer is still there. While paused, the hover state stays as
    /// it was.
    /// </summary>
    private void OnMouseOver()
    {
        if(!pause.isPaused)
        {
            selected = true;
            anim.SetBool("hover", true);
            GetComponent<Image>().sprite = hoverImage;
        }
    }

    private void OnMouseExit()
    {
        if(!pause.isPaused)
        {
            selected = false;
            anim.SetBool("hover", false);
            GetComponent<Image>().sprite = normalImage;
        }
    }

    public bool HasBeenSelected()
    {
        return selected;
    }
    /// <summary>
    /// This clears the animator's selected flag, not hover, and leaves the highlight as it is.
    /// </summary>
    public void RemoveActivation()
    {
        selected = false;
        GetComponent<Image>().sprite = normalImage;
        GetComponent<Animator>().SetBool("selected", false);

    }

    public void SetSelected()
    {
        if(highlight)
        {
            highlight.SetActive(true);
        }
    }

    public void OffSelected()
    {
        if(highlight)
        {
            highlight.SetActive(false);
        }
    }
}
