using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options panel: music volume, colour-only flashes and fullscreen, stored and applied.
/// </summary>
public class OptionsController : MonoBehaviour
{
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Toggle colourOnlyToggle;

    public bool GetEpilepsy()
    {
        return PlayerPrefsController.GetEpilepsy();
    }

    /// <summary>
    /// Brings the panel's controls in line with the stored settings before it is shown.
    /// </summary>
    public void ResolutionCheck()
    {
        musicSlider.value = PlayerPrefsController.GetMusicVolume();
        colourOnlyToggle.isOn = GetEpilepsy();
    }

    public void SetMusicVolume(float volume)
    {
        PlayerPrefsController.SetMusicVolume(volume);
        foreach (MusicLooper looper in FindObjectsOfType<MusicLooper>())
        {
            looper.UpdateVolumes();
        }
    }

    public void SetColourOnlyFlashes(bool colourOnly)
    {
        PlayerPrefsController.SetEpilepsy(colourOnly);
        foreach (FlashWhite flasher in FindObjectsOfType<FlashWhite>())
        {
            flasher.SetEpilepsy(colourOnly);
        }
    }

    public void SetFullscreen(bool fullscreen)
    {
        Screen.fullScreen = fullscreen;
    }
}
