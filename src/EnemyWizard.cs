/*
 * Spawns an enemy wizard as fire (three chances in four) or ice (one in four), carrying a shield
 * child just ahead of it, and starts a timer that switches the Animator to attacking.
 * StartShieldGrowth puts the held shield into loading, and SpawnShield releases it to move on its
 * own. SpawnAnotherShield creates a replacement once the first has been fired and no shield is
 * left as a child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyWizard : MonoBehaviour
{
    [SerializeField] int spawnSeed;
    [SerializeField] bool fire;
    [SerializeField] GameObject fireShield, iceShield, newShield;
    [SerializeField] string walkSound, spawnSound;
    [SerializeField] bool firstAttackDone;

    AudioManager am;
    [SerializeField] bool canAttack = true;
    // Start is called before the first frame update
    void Start()
    {
        am = FindObjectOfType<AudioManager>();
        // The integer overload of Random.Range excludes the upper bound, so the seed is 0 to 3.
        spawnSeed = Random.Range(0, 4);
        if (spawnSeed == 0)
        {
            GetComponent<Animator>().SetLayerWeight(0, 1);
            GetComponent<Animator>().SetLayerWeight(1, 0);
            // Overwrites the fire prefab reference, so replacement shields from SpawnAnotherShield
            // are ice too.
            fireShield = iceShield;
            fire = false;
        }
        if (spawnSeed >= 1)
        {
            fire = true;
            GetComponent<Animator>().SetLayerWeight(0, 0);
            GetComponent<Animator>().SetLayerWeight(1, 1);
        }
        newShield = Instantiate(fireShield, new Vector2(transform.position.x - .79f, transform.position.y), Quaternion.identity);
        newShield.transform.parent = transform;
        FindObjectOfType<AudioManager>().Play(spawnSound);
        FindObjectOfType<AudioManager>().ChangePitch(spawnSound, Random.Range(0.9f, 1.1f));

        StartCoroutine("WalkThenSummon");
    }

    IEnumerator WalkThenSummon() 
    {
        // The float overload gives any delay from 4.5 to 8 s.
        float rand = Random.Range(4.5f, 8f);

        yield return new WaitForSeconds(rand);
        GetComponent<Animator>().SetBool("isAttacking", true);
    }

    public void StopAndSummon() 
    {
        // Also cancels the WalkThenSummon timer, so the attack starts now instead of after the
        // delay.
        StopAllCoroutines();
        GetComponent<Animator>().SetBool("isAttacking", true);
    }

    public void SpawnShield() 
    {
        firstAttackDone = true;
        if (newShield){
            // am is only set in Start, so this relies on Start having run first.
            am.Play("wizardshield");
            newShield.GetComponent<MagicShield>().ChangeToNormal();
            newShield.GetComponent<MagicShield>().SetMovementSpeed(0.5f);
            newShield.GetComponent<MagicShield>().ParticleSize();
            newShield.GetComponentInChildren<Animator>().SetTrigger("shot");
            // Unparenting lets the shield move on its own and keeps GetComponentInChildren from
            // finding it, which is what allows SpawnAnotherShield to create a new one.
            newShield.transform.parent = null;
        }
        
    }
    public void StartShieldGrowth() 
    {
        if (newShield){
            newShield.GetComponentInChildren<Animator>().SetTrigger("start");
            newShield.GetComponent<MagicShield>().ChangeToLoading();
        }
        
    }
    public bool GetFire()
    {
        return fire;
    }

    public void SpawnAnotherShield()
    {
        if (firstAttackDone)
        {
            if (!GetComponentInChildren<MagicShield>()) {
                newShield = Instantiate(fireShield, new Vector2(transform.position.x - .79f, transform.position.y), Quaternion.identity);
                newShield.transform.parent = transform;
            }
            
        }
    }
}
