/*
 * Caches the AudioManager at Start so PlayHeartbeat can play the heartbeat sound.
 */
using UnityEngine;

public class HeartBeat : MonoBehaviour
{
    private AudioManager audioManager;

    void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
    }

    private void PlayHeartbeat()
    {
        audioManager.Play("heartbeat");
    }
}
