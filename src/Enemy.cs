/*
 * An enemy that plays a sound and a hit effect when damaged. On death it grants its EXP through
 * the interface and reveals the exit if its AI marks it as the boss. After a one-second delay, it
 * lowers the level's enemy count and removes itself.
 */
using UnityEngine;

public class Enemy : DestructibleObject
{
    public AudioClip StabSound;
    public AudioClip SpitSound;
    public AudioClip TakeHitSound;
    public AudioClip CrySound;
    
    Animator animator;

    EnemyAI ai;
    public GameObject HitEffect;
    public GameObject[] Spoils;
    public float InitialHealth;
    public float Attack;
    public float EXP;
    // Start is called before the first frame update
    void Start()
    {
        isDead = false;
        ai = GetComponent<EnemyAI>();
        animator = GetComponent<Animator>();
        Health = InitialHealth;
    }
    public override void TakeHit(float dmg, Vector3 hitPoint, Vector3 direction)
    {
        // The effect faces along the hit direction and is removed after two seconds.
        GameObject tmp = Instantiate(HitEffect, hitPoint, Quaternion.FromToRotation(Vector3.forward, direction));
        Destroy(tmp, 2f);
        TakeDamage(dmg);
    }

    public override void TakeDamage(float dmg)
    {
        SoundManager.instance.PlaySound(TakeHitSound);
        base.TakeDamage(dmg);
    }

    public override void Die()
    {
        SoundManager.instance.PlaySound(CrySound);
        animator.SetTrigger("Die");
        UserInterface.instance.UpdateEXPBar(EXP);
        if (ai.isBoss) LevelGenerate.instance.finalStep.SetActive(true);
        Instantiate(Spoils[Random.Range(0, Spoils.Length)], transform.position, Quaternion.identity);
        // The delay lets the Die animation play before the counter is updated and the body is
        // destroyed.
        Invoke("ClearBody", 1f);
        
    }
    void ClearBody()
    {
        LevelGenerate.instance.EnemyCounter--;
        UserInterface.instance.EnemyLeft.text = LevelGenerate.instance.EnemyCounter+ "";
        Destroy(gameObject);
    }
}
