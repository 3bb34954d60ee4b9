/*
 * Repeats an intro clip until timeToMove is set from outside, then plays a transition clip and
 * starts the loop right after it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class MusicLooper2 : MonoBehaviour
{
    [SerializeField] private AudioSource musicIntro;
    [SerializeField] private AudioSource musicTransition;
    [SerializeField] private AudioSource musicLoop;

    [SerializeField] public bool timeToMove;

    private AudioSource aus;

    private void Start()
    {
        StartCoroutine(MusicIntroLoop());
        
    }

    private IEnumerator MusicIntroLoop()
    {
        // timeToMove is only checked after a full intro pass, so the transition waits for the
        // current repetition to end; realtime waits keep this running while Time.timeScale is 0.
        while (!timeToMove)
        {
            musicIntro.Play();
            yield return new WaitForSecondsRealtime(musicIntro.clip.length);
        }

        musicTransition.Play();
        musicLoop.PlayDelayed(musicTransition.clip.length);


    }

    public void FadeMusic()
    {
        // Fades the loop to silence over 6 seconds, or the intro when no loop source is set.
        if (musicLoop) DOTweenModuleAudio.DOFade(musicLoop, 0, 6);
        else DOTweenModuleAudio.DOFade(musicIntro, 0, 6);
    }

    private void Update()
    {
    }
}
