/*
 * Shows its description in the shared tooltip at the object's position plus offset, logging a
 * message each frame while the pointer is over its collider, and hides the tooltip when the
 * pointer leaves.
 */
using UnityEngine;

public class Tooltipper : MonoBehaviour
{
    TooltipScript tooltipScript;

    [Header("Tooltip desc")]
    [TextArea(3, 10)]
    [SerializeField] string description;
    [SerializeField] Vector2 offset = new Vector2(0,0);
    void Start()
    {
        tooltipScript = FindObjectOfType<TooltipScript>();
    
    
    }

    void Update()
    {
        
    }

    private void OnMouseOver()
    {   print("its woorkiiiiiiiing"); 
        tooltipScript.ShowTooltip(new Vector2( transform.position.x + offset.x, transform.position.y + offset.y), description);
        

    }

    private void OnMouseExit()
    {

        tooltipScript.HideTooltip();
    }
}
