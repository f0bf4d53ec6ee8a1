/*
 * Persistent click-sound player: it survives level loads so a click can finish playing. It
 * destroys itself on the first frame where the level differs and its AudioSource is idle.
 * PlayClick plays through AudioHelper, which skips playback when muted.
 */
using UnityEngine;

public class AudioClickButton : MonoBehaviour
{
    private string startlevelName;

    private void Awake()
    {
        startlevelName = Application.loadedLevelName;
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        var isDifferentLevel = IsDifferentLevel();
        
        if (isDifferentLevel && !(audio.isPlaying))
        {
            // Destroyed only in a later level, so a click started just before a load is not cut
            // off.
            Destroy(gameObject);
        }
    }

    private bool IsDifferentLevel()
    {
        var currentLevelName = Application.loadedLevelName;
        var differentLevel = currentLevelName != startlevelName;
        return differentLevel;
    }

    public void PlayClick()
    {
        if (audio == null)
        {
            return;
        }

        AudioHelper.PlayAudio(audio);
    }
}
