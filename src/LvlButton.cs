/*
 * A level-select button that stores its position, can hide itself or become unclickable, starts
 * the level at its position plus one through MainMenu, and plays hover and click sounds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LvlButton : MonoBehaviour
{
    [SerializeField] private int myPos;

    private AudioManager am;

    private void Awake()
    {
    }

    public void SetMyPos(int pos)
    {
        myPos = pos;
    }

    public void Disable()
    {
        GetComponent<Image>().enabled = false;
        var tmprs = GetComponentsInChildren<TextMeshProUGUI>();
        foreach (var tmpr in tmprs) tmpr.enabled = false;
    }

    public void SetQuestionMark()
    {
        GetComponent<Button>().interactable = false;
    }

    public void StartLevel()
    {
        // Position 0 asks MainMenu for an offset of 1, the scene right after the menu.
        FindObjectOfType<MainMenu>().StartALevel(myPos + 1);
    }

    public void PlayHoverSfx()
    {
        am.Play("dialogue03");
        am.ChangePitch("dialogue03", Random.Range(0.8f, 1.2f));
    }

    public void PlayClickSfx()
    {
        am.Play("click");
    }

    private void Start()
    {
        // am is only set here, so the sound methods depend on Start having run.
        am = FindObjectOfType<AudioManager>();
    }

    private void Update()
    {
    }
}
