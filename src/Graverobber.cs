/*
 * Drives a unit that jumps over obstacles it touches and attacks defenders it reaches.
 * OnTriggerEnter2D picks the case. An eating IronMaiden, a Meatwall, an Altar or a Hole each start
 * the "jump" animation once per object, tracked by lastJumpedID. A Defender at a smaller x is
 * handed to the Attacker component. WalkForwardAfterAttack suspends attacks briefly, then switches
 * the box collider off and on so that overlapping contacts are entered again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Graverobber : MonoBehaviour
{
    /// <summary>
    /// Instance ID of the last object jumped over; a second trigger from that same object starts no
    /// new jump.
    /// </summary>
    [SerializeField] private int lastJumpedID;
    [SerializeField] private string jumpSFX;
    [SerializeField] private bool hasJumpedRecently;
    /// <summary>
    /// Set through SetEaten; while true, an eating IronMaiden no longer makes this unit jump.
    /// </summary>
    [SerializeField] private bool eaten;

    [SerializeField] private bool canAttack = true;

    public void SetEaten(bool eat)
    {
        eaten = eat;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject other = collision.gameObject;

        if (other.GetComponent<IronMaiden>() && other.GetComponent<IronMaiden>().IsEating() && lastJumpedID != other.GetInstanceID() && !eaten)
        {
            print("I have been eaten but im still trying to jump");
            GetComponent<Animator>().SetTrigger("jump");
            StartCoroutine(HasJumped());
            lastJumpedID = other.GetInstanceID();
        }

        if (hasJumpedRecently && other.GetComponent<Hole>())
        {
            print("you just fell into a HOLE");
        }
        if (other.GetComponent<Meatwall>() || other.GetComponent<Altar>() || other.GetComponent<Hole>())
        {
            if(lastJumpedID != other.GetInstanceID() && gameObject.activeSelf)
            {
                GetComponent<Animator>().SetTrigger("jump");
                StartCoroutine(HasJumped());
                lastJumpedID = other.GetInstanceID();
            }
        }
        else if (other.GetComponent<Defender>() && !other.GetComponent<IronMaiden>() && canAttack)
        {
            float myPos = transform.position.x;

            // Only a defender whose x is smaller than this unit's is attacked; one at equal or
            // greater x is ignored.
            if (myPos > other.transform.position.x)
            {
                GetComponent<Attacker>().Attack(other);
            }
        }
    }
    public void WalkForwardAfterAttack()
    {
        StartCoroutine(IgnoreColl());
    }

    IEnumerator HasJumped()
    {
        hasJumpedRecently = true;
        // hasJumpedRecently stays true for two seconds after each jump and only gates the hole
        // message in OnTriggerEnter2D.
        yield return new WaitForSeconds(2f);
        hasJumpedRecently = false;
    }

    IEnumerator IgnoreColl()
    {
        canAttack = false;
        yield return new WaitForSeconds(0.24f);
        canAttack = true;
        disableBoxCollider();
        yield return new WaitForSeconds(0.01f);
        enableBoxCollider();
    }
    public void disableBoxCollider()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void enableBoxCollider()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void PlayJumpSound()
    {
        FindObjectOfType<AudioManager>().ChangePitch(jumpSFX, Random.Range(.85f, 1.1f));
        FindObjectOfType<AudioManager>().Play(jumpSFX);
    }
}
