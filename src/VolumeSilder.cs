/*
 * Binds one UI slider to the SoundManager volumes chosen by the three flags. It applies the
 * slider's starting value once, then applies every change. If several flags are set, the slider
 * drives each of those volumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSilder : MonoBehaviour
{
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private bool isMaster;
    [SerializeField]
    private bool isMusic;
    [SerializeField]
    private bool isSFX;
    // Start is called before the first frame update
    void Start()
    {
        if (isMaster)
        {
            // The master value sets AudioListener.volume, which scales every audio source
            // together.
            SoundManager.instance.ChangeMasterVolume(slider.value);
            slider.onValueChanged.AddListener(val => SoundManager.instance.ChangeMasterVolume(val));
        }
        if (isMusic)
        {
            SoundManager.instance.ChangeMusicVolume(slider.value);
            slider.onValueChanged.AddListener(val => SoundManager.instance.ChangeMusicVolume(val));
        }
        if (isSFX)
        {
            SoundManager.instance.ChangeSFXVolume(slider.value);
            slider.onValueChanged.AddListener(val => SoundManager.instance.ChangeSFXVolume(val));
        }
    }
}
