/*
 * Plays hover and click sounds through the scene's AudioManager, giving the hover sound a random
 * pitch between .8 and 1.2. Both sounds are skipped when soundsAllowed is false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSounds : MonoBehaviour
{
    [SerializeField] private bool soundsAllowed = true;
    private AudioManager am;

    private void Start()
    {
        am = FindObjectOfType<AudioManager>();
    }

    public void PlayHoverSfx()
    {
        if (soundsAllowed)
        {
            am.Play("dialogue03");
            am.ChangePitch("dialogue03", UnityEngine.Random.Range(.8f, 1.2f));
        }
    }

    public void PlayClickSfx()
    {
        if (soundsAllowed)
        {
            FindObjectOfType<AudioManager>().Play("click");
        }
    }

    private void Update()
    {

    }
}
