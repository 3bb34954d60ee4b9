/*
 * Drives a knight attacker: it strikes overlapping defenders to its left, pauses attacking briefly
 * after each attack, and keeps its own box collider off while its shield object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;

using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Knight : MonoBehaviour
{
    [SerializeField] private bool iHazShield = false;
    [SerializeField] GameObject shield;
    [SerializeField] string walkSound;
    [SerializeField] string spawnSound;

    [SerializeField] private bool canAttack = true;
    
    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject defenderInRange = collision.gameObject;
      
        if (defenderInRange.GetComponent<Defender>() && canAttack)
        {
            float myLocation =  transform.position.x;
            // Only defenders with a smaller x than the knight are attacked.
            if (myLocation > defenderInRange.transform.position.x)
            {
                GetComponent<Attacker>().Attack(defenderInRange);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (shield)
        {
            // The collider stays off until the shield is destroyed, when Unity's null check makes
            // shield false.
            GetComponent<BoxCollider2D>().enabled = false;
        } else
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    public void WalkForwardAfterAttack()
    {
        StartCoroutine(IgnoreColl());
    }
    IEnumerator IgnoreColl()
    {
        // Attacks pause for 0.75 seconds; if the Attacker is dodging at that moment they stay off
        // until ChangeCanAttack turns them back on.
        canAttack = false;
        yield return new WaitForSeconds(0.75f);
        if (!GetComponent<Attacker>().dodging)
        {
            canAttack = true;
        }
    }

    private void Start()
    {
        FindObjectOfType<AudioManager>().Play(spawnSound);
        FindObjectOfType<AudioManager>().ChangePitch(spawnSound, Random.Range(0.9f, 1.1f));
    }

    public void PlayWalkingSound() {
        FindObjectOfType<AudioManager>().Play(walkSound);
        FindObjectOfType<AudioManager>().ChangePitch(walkSound, Random.Range(0.9f, 1.2f));
    }

    public void ChangeCanAttack(bool allowed)
    {
        canAttack = allowed;
    }
}
