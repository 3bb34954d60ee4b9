/*
 * Follows the mouse each frame with placement overlays snapped to a grid of columns and rows.
 * GetSquareClicked converts the screen position to world space, and SnapToGrid maps it to a cell
 * centre. SnapToGrid also shows or hides the overlay renderers: at or below y 0.3 it hides them
 * all and returns the origin. The vertical overlay keeps the cell's x but stays at y 1.9.
 */
using UnityEngine;

public class HoverHighlightScript : MonoBehaviour
{
    [SerializeField] GameObject overlay;
    [SerializeField] GameObject overlayVertical;
    [SerializeField] GameObject overlayBox;

    [SerializeField] GameObject defenderPrefab;
    [SerializeField] GameObject squareHighlight;
    [SerializeField] SpriteRenderer defenderSprite;

    private void Start()
    {

    }
    // Update is called once per frame
    private void Update()
    {
        overlay.transform.position = GetSquareClicked();
        overlayVertical.transform.position = GetSquareClicked();
        overlayVertical.transform.position = new Vector2 (overlayVertical.transform.position.x, 1.9f);
        squareHighlight.transform.position = GetSquareClicked();
    }

    private void OnMouseOver()
    {
        
    }

    public void ChangeSprite(Defender defender)
    {
        // Copies the sprite of the first SpriteRenderer found on the defender or its children onto
        // the preview prefab's renderer.
        defenderPrefab.GetComponent<SpriteRenderer>().sprite = defender.GetComponentInChildren<SpriteRenderer>().sprite;
    }

    Vector2 GetSquareClicked()
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Vector2 rawWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
        Vector2 snappedPos = SnapToGrid(rawWorldPos);

        return snappedPos;
    }

    private Vector2 SnapToGrid(Vector2 rawWorldPos)
    {
        if(rawWorldPos.y <= 0.3f)
        {
            overlay.GetComponent<SpriteRenderer>().enabled = false;
            overlayVertical.GetComponent<SpriteRenderer>().enabled = false;
            overlayBox.GetComponent<SpriteRenderer>().enabled = false;
            squareHighlight.GetComponentInChildren<SpriteRenderer>().enabled = false;
            return new Vector2(0, 0);
        }
        else
        {
            overlay.GetComponent<SpriteRenderer>().enabled = true;
            overlayVertical.GetComponent<SpriteRenderer>().enabled = true;
            overlayBox.GetComponent<SpriteRenderer>().enabled = true;
            squareHighlight.GetComponentInChildren<SpriteRenderer>().enabled = true;
            // The square highlight alone is hidden above y 3.6 or outside x 0.5 to 7.5, while the
            // overlays stay visible.
            if (rawWorldPos.y >= 3.6f || rawWorldPos.x > 7.5f || rawWorldPos.x < 0.5f)
            {
                squareHighlight.GetComponentInChildren<SpriteRenderer>().enabled = false;
            }
            
        }

        // Columns are whole x values clamped to 1..7. RoundToInt rounds halves to even, so 2.5
        // gives 2, and 7.8 rounds to 8 and then clamps to 7.
        float newXPos = Mathf.RoundToInt(rawWorldPos.x);
        float newYpos = 0.7f;


        if (newXPos < 1f) { newXPos = 1f; }
        if (newXPos > 7f) { newXPos = 7f; }

        // Each later test overrides the earlier ones, giving rows 0.6 apart. y 2.0 is below 2.217
        // but not below 1.617, so it snaps to 1.9; y 3.0 snaps to 3.1.
        if (rawWorldPos.y >= 2.817f)
        {
            newYpos = 3.1f;
        }
        if (rawWorldPos.y < 2.817f)
        {
            newYpos = 2.5f;
        }
        if (rawWorldPos.y < 2.217f)
        {
            newYpos = 1.9f;
        }
        if (rawWorldPos.y < 1.617f)
        {
            newYpos = 1.3f;
        }
        if (rawWorldPos.y < 1.017f)
        {
            newYpos = 0.7f;
        }


        return new Vector2(newXPos, newYpos);
    }

    public void DisableHighlight()
    {
        // Shows only the square highlight and hides the three overlays; EnableHighlight does the
        // reverse.
        squareHighlight.SetActive(true);
        overlay.SetActive(false);
        overlayVertical.SetActive(false);
        overlayBox.SetActive(false);
    }
    public void EnableHighlight()
    {
        squareHighlight.SetActive(false);
        overlay.SetActive(true);
        overlayVertical.SetActive(true);
        overlayBox.SetActive(true);
    }
}
