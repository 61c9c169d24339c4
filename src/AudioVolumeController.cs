/*
 * Keeps one audio controller alive across scene loads. It pushes volume and mute choices into the
 * AudioMixer's "SFXVol" and "MusicVol" parameters and saves them to PlayerPrefs. Each volume
 * setter also remembers the value it set, so unmuting can restore it. Muting writes -80 to the
 * mixer and leaves the saved volume untouched.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioVolumeController : MonoBehaviour
{
    public AudioMixer mixer;
    private float prevSFXVol;
    private float prevMusicVol;
    
    private bool isMusicMute;
    private bool isSFXMute;
    

    private void Awake()
    {
        // The count includes this instance, so a second copy, for example from reloading the scene
        // that holds one, destroys itself and the first survives.
        if (FindObjectsOfType<AudioVolumeController>().Length != 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this);
        }
    }
    
    void Start()
    {
        mixer.SetFloat("SFXVol", PlayerPrefs.GetFloat("SFXVol"));
        mixer.SetFloat("MusicVol", PlayerPrefs.GetFloat("MusicVol"));
    }

    public void SetSFXVolume(float volume)
    {
        mixer.SetFloat("SFXVol", volume);
        // Unmuting restores this remembered value, which starts at 0 until a volume is set during
        // this session.
        prevSFXVol = volume;
        
        PlayerPrefs.SetFloat("SFXVol", volume);
    }

    public void SetMusicVolume(float volume)
    {
        mixer.SetFloat("MusicVol", volume);
        prevMusicVol = volume;
        
        PlayerPrefs.SetFloat("MusicVol", volume);
    }

    public void MuteSFX(bool isMute)
    {
        if(isMute)
        {
            // In Unity's mixer, -80 dB is the bottom of the volume range and silences the group.
            // The stored volume stays as it was, so unmuting can return to it.
            mixer.SetFloat("SFXVol", -80f);
            PlayerPrefs.SetInt("isSFXMute", 1);
        }
        else
        {
            mixer.SetFloat("SFXVol", prevSFXVol);
            PlayerPrefs.SetInt("isSFXMute", 0);
        }
    }

    public void MuteMusic(bool isMute)
    {
        if(isMute)
        {
            mixer.SetFloat("MusicVol", -80f);
            PlayerPrefs.SetInt("isMusicMute", 1);
        }
        else
        {
            mixer.SetFloat("MusicVol", prevMusicVol);
            PlayerPrefs.SetInt("isMusicMute", 0);
        }
    }
}
