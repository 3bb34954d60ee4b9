using UnityEngine;

/// <summary>
/// Plays the game's sounds by name: each sound is an AudioSource whose clip carries that name.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioSource[] sounds;

    public void Play(string name)
    {
        AudioSource sound = FindSound(name);
        if (sound)
        {
            sound.Play();
        }
    }

    public void ChangePitch(string name, float pitch)
    {
        AudioSource sound = FindSound(name);
        if (sound)
        {
            sound.pitch = pitch;
        }
    }

    private AudioSource FindSound(string name)
    {
        foreach (AudioSource sound in sounds)
        {
            if (sound.clip.name == name)
            {
                return sound;
            }
        }
        // An unknown name is only reported, so a missing sound never stops the game.
        Debug.LogWarning("Sound: " + name + " not found!");
        return null;
    }
}
