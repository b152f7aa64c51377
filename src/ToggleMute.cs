/*
 * Flips mute on this GameObject's AudioSource; each call inverts the previous state.
 */
using UnityEngine;

public class ToggleMute : MonoBehaviour
{
    public void ToggleMuteOn()
    {
        AudioSource a = GetComponent<AudioSource>();
        a.mute = !a.mute;
    }
}
