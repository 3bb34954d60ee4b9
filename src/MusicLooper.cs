/*
 * Plays level music as an intro followed by an optional loop, applies the stored music volume to
 * both, and can fade the music out.
 */
using DG.Tweening;
using UnityEngine;

public class MusicLooper : MonoBehaviour
{
    [SerializeField] private AudioSource musicIntro;
    [SerializeField] private AudioSource musicLoop;
    private AudioSource aus;

    private void Start()
    {
        // The stored volume applies from the start, not only when the slider moves.
        UpdateVolumes();
        if (musicLoop)
        {
            // The loop is scheduled to start one intro clip length after this call.
            musicLoop.PlayDelayed(musicIntro.clip.length);
        }
    }

    public void FadeMusic()
    {
        // Fades to silence over 6 seconds; with no loop source the intro is faded instead.
        if (musicLoop) DOTweenModuleAudio.DOFade(musicLoop, 0, 6);
        else DOTweenModuleAudio.DOFade(musicIntro, 0, 6);
    }

    public void UpdateVolumes()
    {
        musicIntro.volume = PlayerPrefsController.GetMusicVolume();
        if (musicLoop)
        {
            musicLoop.volume = PlayerPrefsController.GetMusicVolume();
        }
    }

    private void Update()
    {
    }
}
