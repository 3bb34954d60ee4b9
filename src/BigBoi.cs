/*
 * Lets an attacking unit strike defenders through its own trigger and through two child colliders
 * above and below it. While anything stays in its trigger, it attacks a Defender at a smaller x
 * only when canAttack is set. Any defender reported by the upper or lower CollisionCheck is
 * attacked regardless of canAttack. WalkForwardAfterAttack blocks the main attack for .9s, then
 * lifts the block unless Attacker is dodging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigBoi : MonoBehaviour
{
    [SerializeField] private GameObject groundPoundPFX, ColliderUp, ColliderDown;
    [SerializeField] private bool canAttack = true;

    private void OnTriggerStay2D(Collider2D collision)
    {
        var collider = collision.gameObject;
        // Both child colliders are queried on every call, and either may return null, which is
        // checked below.
        var upperCollider = ColliderUp.GetComponent<CollisionCheck>().ReturnCollided();
        var lowerCollider = ColliderDown.GetComponent<CollisionCheck>().ReturnCollided();

        if(collider.GetComponent<Defender>() && canAttack)
        {
            float myPos = this.transform.position.x;
            float theirPos = collider.transform.position.x;
            if(myPos > theirPos)
            {
                this.GetComponent<Attacker>().Attack(collider);
            }
        }

        // The upper and lower attacks ignore canAttack.
        if(upperCollider != null && upperCollider.GetComponent<Defender>())
        {
            this.GetComponent<Attacker>().AttackUpper(upperCollider);
        }

        if (lowerCollider != null && lowerCollider.GetComponent<Defender>())
        {
            this.GetComponent<Attacker>().AttackDowner(lowerCollider);
        }
    }

    // Action Event
    public void WalkForwardAfterAttack()
    {
        StartCoroutine(IgnoreColl());
    }

    IEnumerator IgnoreColl()
    {
        canAttack = false;
        yield return new WaitForSeconds(.9f);
        // If the unit is dodging when the pause ends, canAttack stays false until ChangeCanAttack
        // sets it.
        if (!this.GetComponent<Attacker>().dodging)
        {
            canAttack = true;
        }
    }

    public void ChangeCanAttack(bool allowed)
    {
        canAttack = allowed;
    }
}
