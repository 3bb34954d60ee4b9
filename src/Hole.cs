/*
 * Reacts when an Attacker enters the hole's trigger. A Graverobber is skipped here, since it jumps
 * holes in its own trigger; an EnemyWizard stops to summon, and other attackers dodge. HoleCheck
 * turns the box collider off while a unit covers the hole and back on once that unit dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hole : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject other = collision.gameObject;
        if (other.GetComponent<Attacker>() && !other.GetComponent<Graverobber>())
        {
            // A shield collider passes the dodge to its parent Attacker, or dodges itself once fired.
            if (other.tag == "shield")
            {
                (other.transform.parent ? other.transform.parent : other.transform).GetComponent<Attacker>().DodgeAHole();
            }
            else if (other.GetComponent<EnemyWizard>())
            {
                other.GetComponent<EnemyWizard>().StopAndSummon();
            }else
            {
                other.GetComponent<Attacker>().DodgeAHole();
            }
        }

    }

    public void DisableBox()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void EnableBox()
    {
        StartCoroutine(WaitForEnable());
    }

    IEnumerator WaitForEnable()
    {
        // Re-enabling waits 0.2 seconds after EnableBox is called.
        yield return new WaitForSeconds(.2f);
        GetComponent<BoxCollider2D>().enabled = true;
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
