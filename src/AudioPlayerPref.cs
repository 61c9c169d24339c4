/*
 * Restores the settings menu's volume sliders and mute toggles from PlayerPrefs at scene start, so
 * they show the values AudioVolumeController saved earlier.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioPlayerPref : MonoBehaviour
{
    public Slider musicVol;
    public Slider SFXVol;
    public Toggle musicMute;
    public Toggle SFXMute;

    private bool isMusicMute;
    private bool isSFXMute;

    public AudioVolumeController mixer;
    void Start()
    {
        musicVol.value = PlayerPrefs.GetFloat("MusicVol");
        SFXVol.value = PlayerPrefs.GetFloat("SFXVol");

        // A missing key reads as 0, so on a first run both sliders start at 0 and both toggles
        // start unmuted.
        if (PlayerPrefs.GetInt("isMusicMute") == 1)
        {
            isMusicMute = true;
        }
        else
        {
            isMusicMute = false;
        }
        
        if (PlayerPrefs.GetInt("isSFXMute") == 1)
        {
            isSFXMute = true;
        }
        else
        {
            isSFXMute = false;
        }

        musicMute.isOn = isMusicMute;
        SFXMute.isOn = isSFXMute;
    }
}
