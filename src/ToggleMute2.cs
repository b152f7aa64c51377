/*
 * Flips mute on this GameObject's AudioSource; each call inverts the previous state.
 */
using UnityEngine;

public class ToggleMute2 : MonoBehaviour
{
    public void ToggleMuteOn2()
    {
        AudioSource a = GetComponent<AudioSource>();
        a.mute = !a.mute;
    }
}
