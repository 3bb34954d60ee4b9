/*
 * Shows this object's description in the shared tooltip, placed at the object's position plus
 * tooltipOffset, while the pointer is over its collider, and hides it when the pointer leaves.
 */
using UnityEngine;

public class TooltipDescription : MonoBehaviour
{
    TooltipScript tooltipScript;

    [Header("Tooltip desc")]
    [TextArea(3, 10)]
    [SerializeField] string description;
    [SerializeField] Vector2 tooltipOffset;


    void Start()
    {
        tooltipScript = FindObjectOfType<TooltipScript>();
    
    
    }

    private void OnMouseOver()
    {
        Vector2 pos = new Vector2(transform.position.x + tooltipOffset.x, transform.position.y + tooltipOffset.y);
        tooltipScript.ShowTooltip(pos, description);


    }

    private void OnMouseExit()
    {

        tooltipScript.HideTooltip();
    }


    void Update()
    {
        
    }
}
