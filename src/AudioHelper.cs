/*
 * Static audio entry points that all honour the mute setting stored in PlayerPrefs. Click sounds
 * go to AudioClickButton objects found by tag, and clip or source playback is skipped when the
 * input is null or audio is muted.
 */
using UnityEngine;

public class AudioHelper : MonoBehaviour
{
    public static void PlayClick()
    {
        // Looked up by tag on each call; with no such object in the scene the click is dropped.
        GameObject audioClickButton = GameObject.FindGameObjectWithTag("AudioClickButton");
        if (audioClickButton == null) return;
        AudioClickButton audioButton = audioClickButton.GetComponent<AudioClickButton>();
        if (audioButton == null) return;
        audioButton.PlayClick();
    }

    internal static void PlayLevelSelect()
    {
        // Same component type as PlayClick, found under a different tag.
        GameObject audioClickButton = GameObject.FindGameObjectWithTag("AudioLevelSelect");
        if (audioClickButton == null) return;
        AudioClickButton audioButton = audioClickButton.GetComponent<AudioClickButton>();
        if (audioButton == null) return;
        audioButton.PlayClick();
    }

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
    {
        if (clip == null) return;
        if (IsMuted()) return;
        AudioSource.PlayClipAtPoint(clip, position);
    }

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
    {
        if (clip == null) return;
        if (IsMuted()) return;
        AudioSource.PlayClipAtPoint(clip, position, volume);
    }

    public static void PlayAudio(AudioSource audio)
    {
        if (audio == null) return;

        if (IsMuted()) return;

        audio.Play();
    }

    public static bool IsMuted()
    {
        // Muted only when the stored value is exactly 1; a missing key defaults to 0, so sound
        // plays.
        int muted = PlayerPrefs.GetInt(PlayerPrefStrings.MuteButton, 0);
        return (muted == 1);
    }
}
