/*
 * Briefly flashes a sprite when CallFlash or CallCritFlash is called, either by swapping in a
 * flash material or, with the epilepsy option on, by changing only the sprite's colour. Start
 * caches the SpriteRenderer, its starting material and the epilepsy setting, and takes the linked
 * component from this object when it is tagged "shield" or from its parents otherwise. Each
 * coroutine then resets the colour or material, using a second colour pair while that component's
 * slowed flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlashWhite : MonoBehaviour
{
    [SerializeField] bool flashAllowed = true;
    private SpriteRenderer sr;
    [SerializeField] Material defaultMaterial;
    [SerializeField] Material flashWhiteMaterial;
    [SerializeField] bool epilepsy;
    private OptionsController oc;
    private Attacker att;

    // Start is called before the first frame update
    void Start()
    {
        oc = FindObjectOfType<OptionsController>();
        if (this.tag == "shield")
        {
            att = GetComponent<Attacker>();
        } else
        {
            att = GetComponentInParent<Attacker>();
        }
       
        epilepsy = oc.GetEpilepsy();
        sr = GetComponent<SpriteRenderer>();
        // This replaces any material assigned in the Inspector, so flashes always return to the
        // renderer's material as it was at Start.
        defaultMaterial = sr.material;

    }

    public void CallFlash()
    {
        // Unity can't start a coroutine on an inactive object, so the flash is skipped rather than
        // started there.
        if (gameObject.activeInHierarchy &&flashAllowed)
        {
            if (epilepsy == false)
            {
                StartCoroutine(FlashWhite2());
            }
            else
            StartCoroutine(FlashWhiteEp());
        }
    }

    private IEnumerator FlashWhiteEp()
    {
            if (att != null && att.slowed )
            {
                sr.color = new Color32(38, 120, 197, 255);
            } else
            sr.color = new Color32(255, 129, 133, 255);

            // After 0.08 s the colour goes to white or the slowed tint, not back to whatever
            // colour it had before the flash.
            yield return new WaitForSeconds(0.08f);

            if (att != null&& att.slowed)
            {
                sr.color = new Color32(81, 171, 255, 255);
            } else
            sr.color = Color.white;          
    }

    private IEnumerator FlashWhite2()
    {
        sr.material = flashWhiteMaterial;                     
        yield return new WaitForSeconds(0.08f);
        sr.material = defaultMaterial;            
    }

    public void CallCritFlash()
    {    
            StartCoroutine(FlashRed());     
    }

    /// <summary>
    /// Crit flash lasts 0.1 s and always tints; the material swap happens only when epilepsy mode
    /// is off.
    /// </summary>
    private IEnumerator FlashRed()
    {
            if (att != null && att.slowed)
            {
                sr.color = new Color32(38, 120, 197, 255);
            } else
            sr.color = new Color(0.85f, 0, 0);
         
            if (epilepsy == false)
            {
                sr.material = flashWhiteMaterial;
            }

            yield return new WaitForSeconds(0.1f);

            if (att != null && att.slowed)
            {
                sr.color = new Color32(81, 171, 255, 255);
            } else
                sr.color = Color.white;

            if (epilepsy == false)
            {
                sr.material = defaultMaterial;
            }

    }

    public void ChangeFlashAllowed(bool allowed)
    {
        flashAllowed = allowed;
    }

    /// <summary>
    /// Overrides the value read in Start, so later calls to CallFlash and FlashRed pick their
    /// branch from this.
    /// </summary>
    public void SetEpilepsy(bool value)
    {
        epilepsy = value;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
