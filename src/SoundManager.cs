/*
 * Gives the game one shared audio player with a looping music source and an effect source, reached
 * through the static instance. The first copy to wake claims instance, and any later copy destroys
 * its own GameObject.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    [SerializeField]
    private AudioSource musicSource;
    [SerializeField]
    private AudioSource effectSource;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySound(AudioClip clip)
    {
        // PlayOneShot lets effects overlap on the one source, and StopPlaySound cuts all of them
        // at once.
        effectSource.PlayOneShot(clip);
    }

    public void StopPlaySound()
    {
        effectSource.Stop();
    }

    public void StopPlayMusic()
    {
        musicSource.Stop();
    }

    public void PlayMusic(AudioClip clip)
    {
        // A clip that is already assigned is left alone, so calling again with the same track does
        // not restart it.
        if(musicSource.clip == clip)
        {
            return;
        }
        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void ChangeMasterVolume(float value)
    {
        AudioListener.volume = value;
    }

    public void ChangeMusicVolume(float value)
    {
        musicSource.volume = value;
    }

    public void ChangeSFXVolume(float value)
    {
        effectSource.volume = value;
    }

}
