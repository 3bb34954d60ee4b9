/*
 * Shows damage as lost hearts and ends the level at a damage limit. Each IncreaseCapacity call
 * counts one hit, shakes the panel with DOTween and updates the hearts. Once the count reaches
 * maxDamage, it also reports the level lost. UpdateDisplay kills the hearts from heart3 down to
 * heart1 with a scream per hit, and FlashRed blinks all three hearts red twice.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CapacityDisplay : MonoBehaviour
{
    /// <summary>
    /// maxDamage defaults to 2, so the default loss comes on the second hit, before heart1 dies.
    /// </summary>
    [SerializeField] int damageTaken, maxDamage = 2;
    [SerializeField] Animator heart1, heart2, heart3;
    [SerializeField] Image h1, h2, h3;

    [SerializeField] Material pixelPerfect, flashRed;
    private Sequence shake;
    private AudioManager am;
    void Start()
    {
        am = FindObjectOfType<AudioManager>();
    }
    
    private void UpdateDisplay()
    {
        // Counts above 3 change nothing.
        if (damageTaken == 1)
        {
            am.Play("dungscream04");
            StartCoroutine(FlashRed());
            heart3.SetBool("dead", true);
            heart2.SetTrigger("race");
            heart1.SetTrigger("race");
        }
        if (damageTaken == 2)
        {
            am.Play("dungscream02");
            StartCoroutine(FlashRed());
            heart2.SetBool("dead", true);
            heart1.SetTrigger("race");
        }
        if (damageTaken == 3)
        {
            am.Play("dungscream03");
            StartCoroutine(FlashRed());
            heart1.SetBool("dead", true);
        }
    }

    public void IncreaseCapacity()
    {
        damageTaken++;
        // Builds a new 1.25s shake sequence on each hit.
        shake = DOTween.Sequence();
        shake.Append(this.GetComponent<RectTransform>().DOShakeAnchorPos(1.25f, 10f, 10, 50, false, true));
        // Both branches update the display; the else adds the loss. With maxDamage 2, hit one
        // gives 1 < 2 and only updates, while hit two gives 2 and also calls LevelLost.
        if(damageTaken < maxDamage)
        {
            UpdateDisplay();
        }
        else
        {
            UpdateDisplay();
            FindObjectOfType<LevelController>().LevelLost();
        }
    }

    //UI (heart) Script;
    private IEnumerator FlashRed()
    {
        // Only hits one and two rumble the camera.
        if (damageTaken < 3)
        {
            FindObjectOfType<LevelController>().RumbleCamera();
        }
        h1.material = flashRed;
        h2.material = flashRed;
        h3.material = flashRed;
        // Two .18s red flashes separated by .18s of normal material, .54s in total.
        yield return new WaitForSeconds(.18f);
        h1.color = Color.white;
        h1.GetComponent<Image>().material = pixelPerfect;
        h2.color = Color.white;
        h2.GetComponent<Image>().material = pixelPerfect;
        h3.color = Color.white;
        h3.GetComponent<Image>().material = pixelPerfect;
        yield return new WaitForSeconds(.18f);
        h1.material = flashRed;
        h2.material = flashRed;
        h3.material = flashRed;
        yield return new WaitForSeconds(.18f);
        h1.color = Color.white;
        h1.GetComponent<Image>().material = pixelPerfect;
        h2.color = Color.white;
        h2.GetComponent<Image>().material = pixelPerfect;
        h3.color = Color.white;
        h3.GetComponent<Image>().material = pixelPerfect;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
