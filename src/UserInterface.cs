/*
 * Runs the in-game HUD and menus as a scene singleton reached through instance. It covers the
 * health and experience bars, a floor progress bar, upgrade purchases, pause menus and the death
 * and win screens. Player calls InitalHealthBar and InitalEXPBar in its Start, then the update
 * methods as health or experience change. Experience turns into Level points, which the upgrade
 * buttons spend on GunSystem stats. Opening a menu sets timeScale to 0 and CloseMenu sets it back
 * to 1, and one shared fade coroutine darkens or reveals FadePanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UserInterface : MonoBehaviour
{
    public static UserInterface instance;

    [SerializeField]
    private float InitalHealth;
    [SerializeField]
    private float InitalEXPLimit;
    public AudioClip ConfirmSound;
    public AudioClip CancleSound;
    public AudioClip PlayerDied;
    public AudioClip Victory;
    public AudioClip[] BGMs;

    private int Level;
    public Slider HealthBar;
    public Image HealthFill;
    public TMP_Text HealthText;
    public Slider EXPBar;
    public TMP_Text EXPText;

    public GameObject MapBackground;
    public GameObject SettingMenu;
    public GameObject ReminderMenu;
    public GameObject TradeMenu;
    public Image FadePanel;
    public GameObject EndPage;
    public GameObject WinPage;

    public TMP_Text CurrentFloor;
    public TMP_Text CurrentLevel;
    public TMP_Text EnemyLeft;

    public Transform BarBackground;
    public GameObject LevelPrefab;
    List<GameObject> levels;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            // A second copy destroys itself and leaves instance pointing at the first one.
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        TurnScene();
    }

    public void PlayMapMusic()
    {
        SoundManager.instance.PlayMusic(BGMs[0]);
    }

    public void RandomPlayMusic()
    {
        // Index 0 is the map track, so the random pick skips it. The upper bound of Range is
        // exclusive, so with 4 clips the result is 1, 2 or 3.
        int random = Random.Range(1, BGMs.Length);
        SoundManager.instance.PlayMusic(BGMs[random]);
    }

    public void ReturnMainMenu()
    {
        SoundManager.instance.StopPlayMusic();
        SceneManager.LoadScene(0);
        
    }

    public void RestartGame()
    {
        // Restarting from the paused settings menu must not carry timeScale 0 into the new game.
        Time.timeScale = 1;
        SoundManager.instance.StopPlaySound();
        SceneManager.LoadScene(1);
    }

    public void PowerUp()
    {
        // Each stat upgrade costs 2 Level points. UpdateEXPBar(0) adds no experience and only
        // refreshes the displayed level.
        if(Level >= 2)
        {
            GunSystem.instance.BulletDamage += 1;
            SoundManager.instance.PlaySound(ConfirmSound);
            Level -= 2;
            UpdateEXPBar(0);
        }
        else
        {
            SoundManager.instance.PlaySound(CancleSound);
        }
    }

    public void ClipUp()
    {
        if(Level >= 2)
        {
            GunSystem.instance.ClipSize += 1;
            SoundManager.instance.PlaySound(ConfirmSound);
            Level -= 2;
            UpdateEXPBar(0);
        }
        else
        {
            SoundManager.instance.PlaySound(CancleSound);
        }
    }
    public void DoubleShot()
    {
        if (Level >= 10)
        {
            GunSystem.instance.DoubleShoot = true ;
            SoundManager.instance.PlaySound(ConfirmSound);
            Level -= 10;
            UpdateEXPBar(0);
            // Hides the clicked button, so this one-time upgrade can't be bought again.
            EventSystem.current.currentSelectedGameObject.SetActive(false);
        }
        else
        {
            SoundManager.instance.PlaySound(CancleSound);
        }
    }

    public void PenetratingBullet()
    {
        if (Level >= 10)
        {
            GunSystem.instance.Penetrating = true;
            SoundManager.instance.PlaySound(ConfirmSound);
            Level -= 10;
            UpdateEXPBar(0);
            EventSystem.current.currentSelectedGameObject.SetActive(false);
        }
        else
        {
            SoundManager.instance.PlaySound(CancleSound);
        }
    }

    public void InitalHealthBar(float initalHealth)
    {
        InitalHealth = initalHealth;
        HealthBar.maxValue = InitalHealth;
        HealthBar.value = InitalHealth;
        HealthText.text = InitalHealth.ToString() + " / " + InitalHealth.ToString();
        HealthFill.color = Color.green;
    }
    public void UpdateHealthBar(float currentHealth)
    {
        HealthBar.value = currentHealth;
        HealthText.text = currentHealth.ToString() + " / " + InitalHealth.ToString();
        // Below half the starting health the fill turns red; at exactly half it stays green.
        if (currentHealth < InitalHealth / 2)
        {
            HealthFill.color = Color.red;
        }
        else
        {
            HealthFill.color = Color.green;
        }

    }

    public void InitalEXPBar()
    {
        EXPBar.maxValue = InitalEXPLimit;
        EXPBar.value = 0;
        EXPText.text = EXPBar.value.ToString() + " / " + InitalEXPLimit.ToString();
        CurrentLevel.text = "0";
    }

    public void UpdateEXPBar(float exp)
    {

        float currentExp = exp;
        // Overflow carries across as many levels as it fills. Example: with max 10, value 8 and
        // exp 15, the first pass leaves 13 and adds a level, and the second pass leaves 3 and adds
        // another, so the bar ends at 3 with two levels gained.
        while(currentExp + EXPBar.value >= EXPBar.maxValue)
        {
            currentExp = currentExp + EXPBar.value - EXPBar.maxValue;
            EXPBar.value = 0;
            Level += 1;
        }
        EXPBar.value += currentExp;
        EXPText.text = EXPBar.value.ToString() + " / " + EXPBar.maxValue.ToString();
        CurrentLevel.text = Level.ToString();
    }

    public void InitalLevelBar(int total)
    {
        // One indicator is spawned under BarBackground for each floor. CountingLevels colours the
        // indicator at a floor's index red, and WinEnd treats the last index as the final floor.
        levels = new List<GameObject>();
        for (int i = 0; i < total; i++)
        {
            GameObject indicator = Instantiate(LevelPrefab, BarBackground);
            levels.Add(indicator);
        }
    }

    public void CountingLevels(int index)
    {
        levels[index].GetComponent<Image>().color = Color.red;
    }

    public void OpenSettingMenu()
    {
        SoundManager.instance.PlaySound(CancleSound);
        // With timeScale at 0, scaled time stops, so physics and any movement driven by deltaTime
        // halt while the menu is open.
        Time.timeScale = 0f;
        SettingMenu.SetActive(true);
    }
    public void OpenTradeMenu()
    {
        SoundManager.instance.PlaySound(CancleSound);
        Time.timeScale = 0f;
        TradeMenu.SetActive(true);
    }
    public void OpenReminder()
    {
        SoundManager.instance.PlaySound(CancleSound);
        Time.timeScale = 0f;
        ReminderMenu.SetActive(true);
    }

    public void CloseMenu()
    {
        SoundManager.instance.PlaySound(ConfirmSound);
        // Only restores timeScale and plays the sound; no menu object is deactivated here.
        Time.timeScale = 1;
    }

    public void DeadEnd()
    {
        SoundManager.instance.StopPlayMusic();
        SoundManager.instance.PlaySound(PlayerDied);
        StartCoroutine(Fade(Color.clear, Color.black, 4f));
        EndPage.SetActive(true);
    }

    public void WinEnd(int currentFloor)
    {
        if(currentFloor == (levels.Count - 1))
        {
            SoundManager.instance.StopPlayMusic();
            SoundManager.instance.PlaySound(Victory);
            WinPage.SetActive(true);
        }
    }

    public void TurnScene()
    {
        EndPage.SetActive(false);
        // Each scene starts black and fades in over 4 seconds.
        StartCoroutine(Fade(Color.black, Color.clear, 4f));
    }

    /// <summary>
    /// Progress uses Time.deltaTime, so the fade advances only while timeScale is above 0.
    /// </summary>
    IEnumerator Fade(Color start, Color end, float time)
    {
        float speed = 1f / time;
        float percent = 0f;
        while (percent < 1)
        {
            percent += Time.deltaTime * speed;
            FadePanel.color = Color.Lerp(start, end, percent);
            yield return null;
        }
    }
}
