/*
 * Drives the title screen. Start resets time, stops leftover effects, starts the menu music and
 * hides the fade panel. Starting or exiting the game shows the panel and fades it to black over 2
 * seconds, and Invoke loads scene 1 or quits 3 seconds later, once the fade has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class StartMenu : MonoBehaviour
{
    public AudioClip ConfirmSound;
    public AudioClip CancleSound;
    public AudioClip BGM;

    public Image FadePanel;

    // Start is called before the first frame update
    void Start()
    {
        // A game left paused by a menu would otherwise carry timeScale 0 into this scene, which
        // would freeze both the fade and the Invoke timers.
        Time.timeScale = 1;
        SoundManager.instance.StopPlaySound();
        SoundManager.instance.PlayMusic(BGM);
        FadePanel.gameObject.SetActive(false);
    }

    public void StartGame()
    {
        SoundManager.instance.PlaySound(ConfirmSound);
        FadePanel.gameObject.SetActive(true);
        StartCoroutine(Fade(Color.clear, Color.black, 2f));
        Invoke("LoadGame", 3f);
    }

    public void ExitGame()
    {
        FadePanel.gameObject.SetActive(true);
        StartCoroutine(Fade(Color.clear, Color.black, 2f));
        Invoke("QuitGame", 3f);
    }

    void QuitGame()
    {
        Application.Quit();
    }

    void LoadGame()
    {
        SoundManager.instance.StopPlayMusic();
        SceneManager.LoadScene(1);
    }

    public void OpenMenu()
    {
        SoundManager.instance.PlaySound(CancleSound);
    }

    public void CloseMenu()
    {
        SoundManager.instance.PlaySound(ConfirmSound);
    }

    IEnumerator Fade(Color start, Color end, float time)
    {
        // percent grows by deltaTime / time each frame. With time 2 it reaches 1 after about 2
        // seconds, and Lerp clamps any overshoot.
        float speed = 1f / time;
        float percent = 0f;
        while (percent < 1)
        {
            percent += Time.deltaTime * speed;
            FadePanel.color = Color.Lerp(start,end, percent);
            yield return null;
        }

    }
}
