/*
 * Decides at Start whether a newly placed unit sits on a hole; its position must equal the hole's
 * exactly on both axes. Altars and DarkWizards then cover the hole, disabling its collider and
 * hiding their own shadow and sprite. Other units fall: collider and shadow off, falling
 * animation, sprite masked, a downward tween, and 900 damage through HealthScript after 1.5
 * seconds. NotifyHole, called from HealthScript.Die, switches a covered hole's collider back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HoleCheck : MonoBehaviour
{
    [SerializeField] private GameObject holeMask;
    [SerializeField] private GameObject sprite;
    [SerializeField] private GameObject shadow;
    [SerializeField] private Hole myHole;
    private void Start()
    {
        // Replaced at Start by the object tagged "holemask", whatever was serialized.
        holeMask = GameObject.FindGameObjectWithTag("holemask");
        CheckFall();
    }

    public void CheckFall()
    {
        if (GetComponent<Altar>() || GetComponent<DarkWizard>())
        {
            StayOnBridge();
        }
        else
        {
            CompareToHolePositions();
        }

    }

    void CompareToHolePositions()
    {
        Hole[] holes = GameObject.FindObjectsOfType<Hole>();

        foreach (Hole hole in holes)
        {
            if (transform.position.y == hole.transform.position.y)
            {
                if (transform.position.x == hole.transform.position.x)
                {
                    FallOffTheBridge();
                    break;
                }
            }
        }
    }

    void FallOffTheBridge()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Animator>().SetBool("falling", true);
        shadow.SetActive(false);
        // Parented under the mask and drawn only outside it, the sprite disappears as it drops
        // into the masked area.
        sprite.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
        transform.parent = holeMask.transform;
        transform.DOMoveY(-2f, 1.25f).SetEase(Ease.InBack);
        StartCoroutine(died());
    }

    IEnumerator died()
    {
        // The wait outlasts the 1.25 second fall tween, and 900 damage exceeds the default
        // maxHealth of 100.
        yield return new WaitForSeconds(1.5f);
        if (FindObjectOfType<SteamAchievements>())
            FindObjectOfType<SteamAchievements>().IncreaseDroppedOff();
        GetComponent<HealthScript>().DoDamage(900);
    }

    void StayOnBridge()
    {
        Hole[] holes = GameObject.FindObjectsOfType<Hole>();

        foreach (Hole hole in holes)
        {
            if (transform.position.y == hole.transform.position.y)
            {
                if (transform.position.x == hole.transform.position.x)
                {
                    myHole = hole;
                    myHole.DisableBox();
                    shadow.SetActive(false);
                    if (sprite) { sprite.SetActive(false); }
                    break;
                }
            }
        }
    }

    public void NotifyHole()
    {
        if (myHole)
        {
            myHole.EnableBox();
        }
    }
    void Update()
    {
        
    }
}
