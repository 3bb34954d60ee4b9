/*
 * Owns one tooltip object that hover scripts show and hide. Hiding is delayed, so moving from one
 * hovered object straight to another keeps the tooltip open, and a cutscene blocks any further
 * showing.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TooltipScript : MonoBehaviour
{
    [SerializeField] GameObject tooltip;
    bool isHovering = false;

    bool cutscene = false;

    void Start()
    {
        
    }

    void Update()
    {
        
    }


    /// <summary>
    /// Hover scripts call this every frame from OnMouseOver, which keeps isHovering true for as
    /// long as the pointer stays.
    /// </summary>
    public void ShowTooltip(Vector2 position, string description)
    {        if (cutscene)
        {
            return;
        }
        tooltip.transform.position = position;
        isHovering = true;
        //show tooltip

        tooltip.SetActive(true);
        //set text of tooltip
        tooltip.GetComponentInChildren<TextMeshProUGUI>().text = description;

    }

    public void HideTooltip()
    {
        isHovering = false;
        StartCoroutine(HideTool());
        //hide tooltip

    }


    public void CutSceneStarted()
    {
        cutscene = true;
        // The tooltip is inactive while hidden, so the lookup takes inactive objects too.
        tooltip.GetComponentInChildren<Animator>(true).SetTrigger("exit");
        tooltip.SetActive(false);

    }
    /// <summary>
    /// After 0.05 s of scaled time, any ShowTooltip call in between leaves the tooltip up.
    /// Otherwise the exit animation gets 0.2 s before the object is turned off.
    /// </summary>
    IEnumerator HideTool()
    {
        yield return new WaitForSeconds(0.05f);
        if (isHovering)
        {
            yield break;
        }
        tooltip.GetComponentInChildren<Animator>().SetTrigger("exit");
        yield return new WaitForSeconds(0.2f);
        tooltip.SetActive(false);
    }

}
