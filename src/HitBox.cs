/*
 * Enemy melee hit box. It takes its damage and reopen delay from the Enemy and EnemyAI two levels
 * up, starts switched off, damages the player on contact and then switches itself off after that
 * delay.
 */
using UnityEngine;

public class HitBox : MonoBehaviour
{
    public float Damage;
    public float TimeBetweenAttack;
    void Start()
    {
        // Relies on this object being a grandchild of the enemy root.
        Damage = gameObject.transform.parent.parent.GetComponent<Enemy>().Attack;
        TimeBetweenAttack = gameObject.transform.parent.parent.GetComponent<EnemyAI>().InvokeTime;
        Deactivate();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<Player>().TakeDamage(Damage);
            // Stays active until the delay ends, so other colliders tagged Player that enter
            // meanwhile also take damage.
            Invoke("Deactivate", TimeBetweenAttack);
        }
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
