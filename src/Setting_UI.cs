/*
 * Handles the settings panel. Its toggles store the sound and vibration choices in AllManager
 * flags, play or pause the background music, and the close button hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting_UI : MonoBehaviour
{
    public AudioSource bgAudioSoure;//背景音效
    public void OnAudioToggle(bool ison)
    {
        AudioManager._instance.ButtonAudio_Play();
        if (ison)
        {
            AllManager.isAudio = true;
            bgAudioSoure.Play();
        }
        else
        {
            AllManager.isAudio = false;
            // Pause keeps the playback position, so turning sound back on resumes the track
            // instead of restarting it.
            bgAudioSoure.Pause();
        }
    }
    public void OnShakeToggle(bool ison)
    {
        AudioManager._instance.ButtonAudio_Play();
        if (ison)
        {
            AllManager.isShake = true;
            Handheld.Vibrate();
        }
        else
        {
            AllManager.isShake = false;
        }
    }

    public void OnColsePanelButton()
    {
        AudioManager._instance.ButtonAudio_Play();
        gameObject.SetActive(false);
    }
}
