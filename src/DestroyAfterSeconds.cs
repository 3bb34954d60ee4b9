/*
 * Removes its game object a set number of seconds after it starts, using Start as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    [SerializeField] float destroyAfterSeconds = 1f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(destroyAfterSeconds);
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
