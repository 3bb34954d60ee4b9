/*
 * Lets a dwarf attack any Defender it overlaps on its left, and plays a spawn sound at a slightly
 * random pitch. After an attack, canAttack is switched off briefly so the dwarf can walk on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dwarf : MonoBehaviour
{
    [SerializeField] string walkSound, spawnSound;
    [SerializeField] bool canAttack = true;

    void OnTriggerStay2D(Collider2D collision)
    {
        GameObject defender = collision.gameObject;
        if (defender.GetComponent<Defender>() && canAttack)
        {
            float myPosX = transform.position.x;
            float otherPosX = defender.transform.position.x;
            // Only defenders at a smaller x, to the dwarf's left, are attacked.
            if (myPosX > otherPosX)
            {
                GetComponent<Attacker>().Attack(defender);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        FindObjectOfType<AudioManager>().Play(spawnSound);
        FindObjectOfType<AudioManager>().ChangePitch(spawnSound, Random.Range(0.9f, 1.1f));
    }

    public void WalkForwardAfterAttack()
    {
        StartCoroutine(IgnoreColl());
    }

    /// <summary>
    /// Turns attacking back on after 0.85 s, unless the Attacker is dodging then; in that case it
    /// stays off until ChangeCanAttack sets it.
    /// </summary>
    IEnumerator IgnoreColl()
    {
        canAttack = false;
        yield return new WaitForSeconds(0.85f);
        if (!GetComponent<Attacker>().dodging)
        {
            canAttack = true;
        }
    }

    public void ChangeCanAttack(bool allowed)
    {
        canAttack = allowed;
    }
}
