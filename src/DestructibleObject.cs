/*
 * Base for hittable objects: hits reduce Health, and Die destroys the object once Health reaches
 * zero.
 */
using UnityEngine;

public class DestructibleObject : MonoBehaviour
{
    protected float Health;
    public bool isDead;

    public virtual void TakeHit(float dmg, Vector3 hitPoint, Vector3 direction)
    {
        TakeDamage(dmg);
    }

    public virtual void TakeDamage(float dmg) {
        this.Health -= dmg;
        // isDead makes Die run only once, even if later hits push Health further below zero.
        if (Health <= 0 && !isDead)
        {
            isDead = true;
            Die();
        }
    }

    public virtual void Die() {
        Destroy(gameObject);
    }
}
