/*
 * Keeps a shoot-or-hold flag for each of five lanes and pushes changes to altars already placed.
 * Lanes are identified by exact y positions 0.7, 1.3, 1.9, 2.5 and 3.1. Each altar reads its
 * lane's flag once when it spawns, through GetIsAltarShootLane. SetAllAltarShoot and SetAltarShoot
 * update the flags first, so later spawns agree. They then call SetShooting on the matching altars
 * and place an icon above each altar whose reported flag changed.
 */
using UnityEngine;

public class AltarTactics : MonoBehaviour
{

    [SerializeField] private bool altarShoot;
    [SerializeField] private bool lane5altarShoot;
    [SerializeField] private bool lane4altarShoot;
    [SerializeField] private bool lane3altarShoot;
    [SerializeField] private bool lane2altarShoot;
    [SerializeField] private bool lane1altarShoot;

    [SerializeField] private float tacticsY;
    [SerializeField] private GameObject tacticIcon;
    [SerializeField] private Sprite altarShootIcon;
    [SerializeField] private Sprite altarChillIcon;


    public bool GetAltarShoot()
    {
        return altarShoot;
    }

    /// <summary>
    /// Lanes are matched with exact float equality, so an altar must sit precisely on a lane's y.
    /// Any other y, such as 0.71, returns false.
    /// </summary>
    public bool GetIsAltarShootLane(Vector2 pos)
    {
        if (pos.y == 0.7f)
        {
            return lane1altarShoot;
        }
        else if (pos.y == 1.3f)
        {
            return lane2altarShoot;
        }
        else if (pos.y == 1.9f)
        {
            return lane3altarShoot;
        }
        else if (pos.y == 2.5f)
        {
            return lane4altarShoot;
        }
        else if (pos.y == 3.1f)
        {
            return lane5altarShoot;
        }
        return false;

    }

    void SwitchAllLaneStates(bool shoot)
    {
        lane1altarShoot = shoot;
        lane2altarShoot = shoot;
        lane3altarShoot = shoot;
        lane4altarShoot = shoot;
        lane5altarShoot = shoot;
    }

    // toggles the altar shooting to be "set"
    public void SetAllAltarShoot(bool set)
    {
        SwitchAllLaneStates(set);
        Altar[] altars = FindObjectsOfType<Altar>();
        foreach (Altar a in altars)
        {
            // This is read before SetShooting so an icon appears only on a change. A plain altar
            // ignores SetShooting, but its flag is still compared against set.
            bool currentShooting = a.GetShooting();
            a.SetShooting(set);
            if (currentShooting != set)
            {
                // The icon spawns one unit above the altar. Its sprite is set on the first
                // SpriteRenderer found in the icon's hierarchy.
                GameObject t = Instantiate(tacticIcon, new Vector2(a.transform.position.x, a.transform.position.y + 1), Quaternion.identity);
                if (set)
                {
                    t.GetComponentInChildren<SpriteRenderer>().sprite = altarShootIcon;
                }
                else
                {
                    t.GetComponentInChildren<SpriteRenderer>().sprite = altarChillIcon;
                }
            }
        }
    }

    //sets the line to startshoot for altars in that line
    public void SetAltarShoot(Vector2 lanePos, bool set)
    {
        // The five lane values are distinct, so at most one of these tests sets a flag. A y
        // outside the lanes changes no flag but still reaches the altar loop below.
        if(lanePos.y == 0.7f)
        {
            lane1altarShoot = set;
        }
        if(lanePos.y == 1.3f)
        {
            lane2altarShoot = set;
        }
        if(lanePos.y == 1.9f)
        {
            lane3altarShoot = set;
        }
        if(lanePos.y == 2.5f)
        {
            lane4altarShoot = set;
        }
        if(lanePos.y == 3.1f)
        {
            lane5altarShoot = set;
        }
        tacticsY = lanePos.y;

        Altar[] altars = FindObjectsOfType<Altar>();
        foreach (Altar a in altars)
        {
            // Only altars whose y equals the lane value exactly are switched.
            if (a.transform.position.y == lanePos.y)
            {
                bool currentShooting = a.GetShooting();
                a.SetShooting(set);
                if(currentShooting != set)
                {
                    GameObject t = Instantiate(tacticIcon, new Vector2(a.transform.position.x, a.transform.position.y+1), Quaternion.identity);
                    if (set)
                    {
                        t.GetComponentInChildren<SpriteRenderer>().sprite = altarShootIcon;
                    }
                    else
                    {
                        t.GetComponentInChildren<SpriteRenderer>().sprite = altarChillIcon;
                    }
                }             
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

}
