/*
 * Runs the player's weapon as a single shared instance. Fire is called repeatedly: each failed
 * call adds frame time to a cooldown counter, and a successful call spawns one or two bullets and
 * spends a round. EquipWeapon fills the clip and rebuilds one UI icon per round. Firing hides one
 * icon and reloading shows the loaded ones. ReloadBullets moves rounds from the spare pool into the
 * clip, and SupplyBullets adds to that pool. The name label is reused to show "clip / spare"
 * counts once firing or reloading begins.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GunSystem : MonoBehaviour
{
    public static GunSystem instance;

    /// <summary>
    /// Not read by any script.
    /// </summary>
    public float CooldownTime;

    public int ClipSize;
    /// <summary>
    /// Rounds left in the current clip, from 0 to ClipSize.
    /// </summary>
    [SerializeField]
    private int BulletsInClip;
    /// <summary>
    /// Seconds counted since the last shot, but only while Fire is being called and failing.
    /// </summary>
    private float invokeTime;

    /// <summary>
    /// Spare rounds outside the clip, used up by reloads.
    /// </summary>
    public int BulletsHold;

    public int BulletDamage;

    public bool DoubleShoot;
    public bool Penetrating;

    public Gun MainWeapon;
    public Gun SubWeapon;
    public Gun CurrentWeapon;

    public Transform Muzzle;

    public Image GunIcon;
    public TMP_Text GunName;

    public Transform ClipState;
    public GameObject BulletIcon;

    [SerializeField]
    private List<GameObject> Bullets;
    /// <summary>
    /// The first instance becomes the shared one; any later copy destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }
        Destroy(gameObject);
    }
    void Start()
    {
        EquipWeapon(MainWeapon);
    }

    public bool Fire()
    {
        // With GunInvokeTime 0.5, Fire must keep failing for 0.5 s of frames after a shot before
        // it fires again; an empty clip also fails here and keeps counting.
        if (invokeTime < CurrentWeapon.GunInvokeTime || BulletsInClip <= 0)
        {
            invokeTime += Time.deltaTime;
            return false;
        }
        var bullet = Instantiate(CurrentWeapon.BulletPrefab, Muzzle.position, Muzzle.rotation);
        bullet.GetComponent<Bullet>().TargetTag = "Enemy";
        bullet.GetComponent<Bullet>().Damage = BulletDamage;
        bullet.GetComponent<Bullet>().Penetrating = Penetrating;
        if (DoubleShoot)
        {
            // The second bullet spawns one world unit to the right of the muzzle, whichever way
            // the muzzle faces.
            var bullet2 = Instantiate(CurrentWeapon.BulletPrefab, Muzzle.position + Vector3.right, Muzzle.rotation);
            bullet2.GetComponent<Bullet>().TargetTag = "Enemy";
            bullet2.GetComponent<Bullet>().Damage = BulletDamage;
            bullet2.GetComponent<Bullet>().Penetrating = Penetrating;
        }
        BulletsInClip--;
        invokeTime = 0;
        DisplayClipBullets(false);
        return true;
    }

    public void SwitchCurrentWeapon()
    {
        if (SubWeapon != null)
        {
            CurrentWeapon = SubWeapon;
            // The counter starts at the full delay, so the swapped-in gun can fire at once.
            invokeTime = CurrentWeapon.GunInvokeTime;
            // Swaps the two slots; the clip stays as it was, because EquipWeapon is not called,
            // and UpdateUI shows the swapped-in gun's icon and name.
            SubWeapon = MainWeapon;
            MainWeapon = CurrentWeapon;
            UpdateUI();
        }
    }
    public void EquipWeapon(Gun NewWeapon)
    {

        CurrentWeapon = NewWeapon;
        ClipSize = CurrentWeapon.ClipSize;
        BulletsInClip = CurrentWeapon.ClipSize;
        UpdateUI();
        DisplayBullets(CurrentWeapon.ClipSize);
    }

    public void ReloadBullets(AudioClip sound)
    {


        // True when spare rounds fill the clip: clip 10, 3 left, 25 spare gives 18 spare and 10
        // loaded.
        if (BulletsHold - ClipSize + BulletsInClip > -1)
        {
            BulletsHold -= ClipSize - BulletsInClip;
            BulletsInClip = ClipSize;
        }
        else
        {
            // Otherwise every spare round is added to the clip: 5 spare with 3 loaded gives 8
            // loaded and 0 spare.
            BulletsInClip += BulletsHold;
            BulletsHold = 0;
        }
        SoundManager.instance.PlaySound(sound);
        DisplayClipBullets(true);

    }
    private void UpdateUI()
    {
        GunIcon.sprite = CurrentWeapon.GunIcon;
        GunName.text = CurrentWeapon.GunName;
    }
    /// <summary>
    /// Destroys old icons and creates one per round under ClipState.
    /// </summary>
    private void DisplayBullets(int amount)
    {
        foreach (var bullet in Bullets)
        {
            Destroy(bullet);
        }
        Bullets.Clear();
        for (var i = 0; i < amount; i++)
        {
            var bullet = Instantiate(BulletIcon, ClipState);
            Bullets.Add(bullet);
        }
    }
    private void DisplayClipBullets(bool reload)
    {
        if (!reload)
        {
            // Icons are hidden from the front: clip 10 with 9 left hides index 0, and 8 left hides
            // index 1. The icon count is used, because Clip Up's icon only comes at the next reload.
            Bullets[Bullets.Count - BulletsInClip - 1].SetActive(false);
            UpdateBullets();
            return;
        }
        // A reload first gives the clip one icon per round of ClipSize.
        if (Bullets.Count != ClipSize) DisplayBullets(ClipSize);
        // It shows one icon per loaded round, the empty ones staying hidden at the front.
        for (var i = 0; i < Bullets.Count; i++)
        {
            Bullets[i].SetActive(i >= ClipSize - BulletsInClip);
        }
        UpdateBullets();
    }
    public void SupplyBullets(int amount)
    {
        BulletsHold += amount;
        UpdateBullets();
    }

    private void UpdateBullets()
    {
        // Writes into the same label UpdateUI uses for the gun name.
        GunName.text = BulletsInClip.ToString() + " / " + BulletsHold.ToString();
    }
}
