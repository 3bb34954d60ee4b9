/*
 * Waits for the level to start, then half a second later turns on every script component of each
 * Defender found in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitGiftSystem : MonoBehaviour
{
    //finds all preplaced defenders and enables them on level start after dialogue. 
    [Header("finds all preplaced defenders and enables them on level start after dialogue.")]

    [SerializeField] bool startedCoroutine = false;
    [SerializeField] Defender[] gifts;
    void Start()
    {
        
    }


    void Update()
    {
        // Checked every frame. The flag makes sure the coroutine starts only once per component.
        if (FindObjectOfType<LevelController>().levelStarted && !startedCoroutine)
        {
            startedCoroutine = true;
            StartCoroutine(EnableGifts());
        }
    }

    IEnumerator EnableGifts()
    {
        yield return new WaitForSeconds(.5f);
        // This replaces whatever gifts held before. Only active Defenders are found, and each
        // one's own Defender script is enabled along with its others.
        gifts = FindObjectsOfType<Defender>();
        foreach(Defender dude in gifts)
        {
            MonoBehaviour[] behaviour = dude.GetComponents<MonoBehaviour>();

            foreach(MonoBehaviour behave in behaviour)
            {
                behave.enabled = true;
            }
        }

    }
}
