/*
 * Places the defender chosen through a DefenderButton onto a snapped grid cell when the player
 * clicks, spending its dread cost. After a placement it tells every button which prefab was used
 * so the matching one starts its cooldown, then clears the selection. It also keeps a count of
 * altars and, when more than two exist, rescales every altar's dread spawn time from how many are
 * present. Two tutorial flags restrict where the first placements may go and advance the tutorial
 * dialogue once they succeed.
 */
using UnityEngine;

public class DefenderSpawner : MonoBehaviour
{
    [SerializeField] Defender defender;
    [SerializeField] DefenderButton[] defButtons;
    int altarCount;
    float spawnTime;
    bool haveDefender;
    [SerializeField] bool tutorial;
    [SerializeField] public bool tutorial2;

    // Start is called before the first frame update
    void Start()
    {
        
        // altarCount starts from the altars already in the scene.
        Altar[] altars = FindObjectsOfType<Altar>();
        foreach (Altar alt in altars)
        {
            altarCount++;
        }
        SlowDreadSpawnTime();
    }

    // Update is called once per frame
    void Update()
    {
        if (defender)
        {
            haveDefender = true;
        }
        else { haveDefender = false; }

        // A right click drops the held defender and resets every button's selected and hover
        // state.
        if (Input.GetMouseButtonDown(1) && defender)
        {
            defender = null;
            foreach (DefenderButton button in defButtons)
            {
                button.SwitchOffActive();
                button.SetAnimHoversOff();
                FindObjectOfType<HoverHighlightScript>().DisableHighlight();
            }
        }
    }

    private void OnMouseDown()
    {
        if (defender)
        {
            AttemptToPlaceDefenderAt(GetSquareClicked());
            
        }
    }

    public void SetSelectedDefender(Defender defenderToSelect)
    {
        defender = defenderToSelect;
    }

    private void AttemptToPlaceDefenderAt(Vector2 gridPos)
    {
        DreadDisplay dreadDisplay = FindObjectOfType<DreadDisplay>();

        int defenderCost = defender.GetDreadCost();


        if (tutorial)
        {
            // The first tutorial accepts only the cell at x 2, y 1.9; the exact float match works
            // because SnapToGrid returns the literal 1.9f for that row.
            if (dreadDisplay.HaveEnoughDread(defenderCost) && gridPos.x == 2 && gridPos.y == 1.9f)
            {
                SpawnDefender(gridPos);
                dreadDisplay.SpendDread(defenderCost);

                if (defender.GetComponent<Altar>())
                {
                    altarCount++;
                    SlowDreadSpawnTime();
                }

                Debug.Log("Altar count: " + altarCount);
                // Must run while defender still holds the placed prefab, because it passes it to
                // the buttons and then clears it.
                StartCooldownForButton();

                tutorial = false;
                FindObjectOfType<DialogueManager2>().AdvanceTutorial();
            }

        }
        else if (tutorial2)
        {
            // The second tutorial accepts any column but only the 1.9 row.
            if (dreadDisplay.HaveEnoughDread(defenderCost) && gridPos.y == 1.9f)
            {
                SpawnDefender(gridPos);
                dreadDisplay.SpendDread(defenderCost);

                if (defender.GetComponent<Altar>())
                {
                    altarCount++;
                    SlowDreadSpawnTime();
                }

                Debug.Log("Altar count: " + altarCount);
                StartCooldownForButton();

                tutorial2 = false;
                // The in-game tutorial of level 4 sets tutorial2 too.
                if (FindObjectOfType<InGameDialogueManager>())
                    FindObjectOfType<InGameDialogueManager>().AdvanceTutorial();
                else
                    FindObjectOfType<DialogueManager2>().AdvanceTutorial();
            }
        }
        else
        {
            if (dreadDisplay.HaveEnoughDread(defenderCost))
            {
                SpawnDefender(gridPos);
                dreadDisplay.SpendDread(defenderCost);

                if (defender.GetComponent<Altar>())
                {
                    altarCount++;
                    SlowDreadSpawnTime();
                }

                Debug.Log("Altar count: " + altarCount);
                StartCooldownForButton();
            }
        }
        
       
    }

    /// <summary>
    /// With n altars found the time is n × (0.95 − 0.041 × (n − 3)): 3 altars give 2.85, 5 give 5 ×
    /// 0.868 = 4.34. At two or fewer counted altars nothing is changed.
    /// </summary>
    public void SlowDreadSpawnTime()
    {
        if (altarCount > 2)
        {
            Altar[] altars = FindObjectsOfType<Altar>();
            spawnTime = (altars.Length) * (0.95f - (0.041f * (altars.Length - 3)));
            foreach (Altar alt in altars)
            {
                alt.SetDreadSpawnTime(spawnTime);
            }
        }
    }
    /// <summary>
    /// Lowers the count by one and computes the same formula with one fewer than the altars found,
    /// so 4 found gives 2.85.
    /// </summary>
    public void IncreaseDreadSpawnTime()
    {
        altarCount -= 1;
        if (altarCount >= 2)
        {
            Altar[] altars = FindObjectsOfType<Altar>();
            spawnTime = (altars.Length-1) * (0.95f - (0.041f * ((altars.Length-1) - 3)));
            foreach (Altar alt in altars)
            {
                alt.SetDreadSpawnTime(spawnTime);
            }
        }
    }

    private void StartCooldownForButton()
    {
        foreach (DefenderButton button in defButtons)
        {
            button.StartCooldown(defender);
        }
        // The player must pick a defender again before the next placement.
        defender = null;
    }

    private Vector2 GetSquareClicked()
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Vector2 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        Vector2 gridPos = SnapToGrid(worldPos);
        return gridPos;
    }

    /// <summary>
    /// x rounds to the nearest whole unit; y falls into one of five rows 0.6 tall starting at
    /// 1.017, so a raw y of 1.8 snaps to 1.9, and anything below 1.017 or above 2.817 clamps to the
    /// bottom or top row.
    /// </summary>
    private Vector2 SnapToGrid(Vector2 rawWorldPos)
    {
        float _x = Mathf.RoundToInt(rawWorldPos.x);
        float _y = 0.7f;

        if (rawWorldPos.y < 1.017f)
        {
            _y = 0.7f;
        }
        if (rawWorldPos.y >= 1.017f && rawWorldPos.y < 1.617f)
        {
            _y = 1.3f;
        }
        if (rawWorldPos.y >= 1.617f && rawWorldPos.y < 2.217f)
        {
            _y = 1.9f;
        }
        if (rawWorldPos.y >= 2.217f && rawWorldPos.y < 2.817f)
        {
            _y = 2.5f;
        }
        if (rawWorldPos.y >= 2.817f)
        {
            _y = 3.1f;
        }

        


        return new Vector2(_x, _y);
    }

    private void SpawnDefender(Vector2 spawnPoint)
    {
        Defender newDefender = Instantiate(defender, spawnPoint, Quaternion.identity);
        FindObjectOfType<HoverHighlightScript>().DisableHighlight();
        // Still true only during the first tutorial placement, since tutorial is cleared after
        // this call returns.
        if (tutorial)
        {
            newDefender.SetNotDeleteable();
        }
    }

    public bool HoldingStatus()
    {
        return haveDefender;
    }

    public int GetAltarCount()
    {
        return altarCount;
    }
}
