/*
 * Keeps the player's health, shows it through the UserInterface singleton and reacts to trigger
 * zones. Start sets Health and fills both bars, so the later ui calls depend on Start having run.
 * Entering a Steps or NPC zone opens a menu that pauses time and sets OnMenuOpen, and leaving the
 * zone clears the flag so the Steps reminder can open again. Die flags the PlayerController so its
 * Update stops handling input, then removes this object four seconds later.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class Player : DestructibleObject
{
    [SerializeField]
    private float InitialHealth;
    public AudioClip TakeHitSound;
    public int currentNodeIndex;

    private Animator animator;
    private UserInterface ui;
    private PlayerController controller;

    public bool OnMenuOpen;

    void Start()
    {
        OnMenuOpen = false;
        controller = GetComponent<PlayerController>();
        animator = GetComponent<Animator>();
        Health = InitialHealth;
        ui = UserInterface.instance;
        ui.InitalHealthBar(InitialHealth);
        ui.InitalEXPBar();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "node")
        {
            // Records the waypoint node the player last entered, using the index that
            // WaypointGraph assigned to it.
            currentNodeIndex = other.GetComponent<LinkedNodes>().index;
        }

        if (other.tag == "Steps" && !OnMenuOpen)
        {
            OnMenuOpen = true;
            UserInterface.instance.OpenReminder();
        }

        if (other.tag == "NPC")
        {
            OnMenuOpen = true;
            UserInterface.instance.OpenTradeMenu();
        }
    }

    public void Heal(float hp)
    {
        // Healing is capped at the starting maximum. With a maximum of 100, 90 current health and
        // 20 healed, Health becomes 100.
        if(Health + hp >= InitialHealth)
        {
            Health = InitialHealth;
        }
        else
        {
            Health += hp;
        }

        ui.UpdateHealthBar(Health);

    }
    public override void TakeDamage(float dmg)
    {
        SoundManager.instance.PlaySound(TakeHitSound);
        base.TakeDamage(dmg);
        ui.UpdateHealthBar(Health);
    }

    public override void Die()
    {
        controller.isDead = true;
        animator.SetTrigger("isDead");
        Invoke("DestroyPlayer", 4f);
        
        ui.DeadEnd();
    }

    private void DestroyPlayer()
    {
        Destroy(gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Steps" && OnMenuOpen)
        {
            OnMenuOpen = false;
        }
        if (other.tag == "NPC" && OnMenuOpen)
        {
            OnMenuOpen = false;
        }
    }

}
