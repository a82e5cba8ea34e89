/*
 * Data asset made from the Create menu that describes one gun: GunSystem copies its clip size,
 * waits its GunInvokeTime between shots, spawns its BulletPrefab and shows its icon and name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Gun", menuName = "Inventory/New Gun")]
public class Gun : ScriptableObject
{
    public Sprite GunIcon;
    public string GunName;
    public int ClipSize;
    public float GunInvokeTime;
    public GameObject GunPrefab;
    public GameObject BulletPrefab;
}
