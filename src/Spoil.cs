/*
 * A pickup that, on a collision or a trigger contact with the object tagged Player, heals that
 * player and adds bullets to GunSystem, then destroys itself.
 */
using UnityEngine;

public class Spoil : MonoBehaviour
{
    private Player player;

    public float HealVaule;
    public int BulletSuppy;

    // Start is called before the first frame update
    void Start()
    {
        // The first object tagged Player is found once, when the pickup starts, and every later
        // contact heals that same player.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    private void Supply()
    {
        player.Heal(HealVaule);
        GunSystem.instance.SupplyBullets(BulletSuppy);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            Supply();
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Supply();
            Destroy(gameObject);
        }
    }
}
