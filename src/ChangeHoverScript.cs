/*
 * Counts separate mouse hovers while the tooltip is shown, and on each exit sets the
 * DefenderButton's tooltip to description1 through description6 by that count.
 */
using UnityEngine;

public class ChangeHoverScript : MonoBehaviour
{
    private DefenderButton defButton;
    [SerializeField] private GameObject tooltip;
    [TextArea(3, 10)]
    [SerializeField] private string description1, description2, description3, description4, description5, description6;
    private int mouseOvers;
    private bool mouseOver;

    // Start is called before the first frame update
    void Start()
    {
        defButton = GetComponent<DefenderButton>();
    }

    private void OnMouseOver()
    {
        // OnMouseOver fires every frame while hovering, so the mouseOver flag counts each hover
        // once until exit. Hovers while the tooltip is hidden are not counted.
        if(!mouseOver && tooltip.activeSelf)
        {
            mouseOvers++;
            mouseOver = true;
        }
    }

    private void OnMouseExit()
    {
        // For example, the third counted hover sets description3. From the seventh on, no branch
        // matches and the tooltip keeps description6.
        if(mouseOvers == 1)
        {
            defButton.ChangeTooltipDescription(description1);
        }
        if (mouseOvers == 2)
        {
            defButton.ChangeTooltipDescription(description2);
        }
        if (mouseOvers == 3)
        {
            defButton.ChangeTooltipDescription(description3);
        }
        if (mouseOvers == 4)
        {
            defButton.ChangeTooltipDescription(description4);
        }
        if (mouseOvers == 5)
        {
            defButton.ChangeTooltipDescription(description5);
        }
        if (mouseOvers == 6)
        {
            defButton.ChangeTooltipDescription(description6);
        }
        mouseOver = false;
    }


    // Update is called once per frame
    void Update()
    {
        print(mouseOvers);
    }
}
