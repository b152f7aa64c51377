using UnityEngine;

/// <summary>
/// Plays the scene's sound cues by name. Each cue is an AudioSource on an object of that name.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource[] sounds;

    public void Play(string name)
    {
        foreach (AudioSource s in sounds)
        {
            if (s.name == name)
            {
                s.Play();
                return;
            }
        }

        Debug.LogWarning("Sound: " + name + " not found");
    }
}
