/*
 * Reads keyboard and mouse input each frame to move, aim, shoot, reload and dash the player
 * through its Rigidbody. Update handles movement, then turns toward the cursor, then passes
 * CurrentState to the Animator; once Player.Die sets isDead, Update freezes the body instead.
 * Firing and reloading go through the shared GunSystem, and Start gives it this player's Muzzle.
 * Dash is a coroutine that keeps isDashing set for the dash time, so PlayerMovement skips and does
 * not overwrite the dash velocity, then keeps canDash false for the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public AudioClip ShootSound;
    public AudioClip ReloadSound;
    public enum States { Idle, Moving, Dashing, Attack };
    public States CurrentState;

    /// <summary>
    /// The dash velocity is the movement vector times this value, and that vector already includes
    /// Speed, so a dash runs at six times the current walking velocity.
    /// </summary>
    private float dashingPower = 6f;
    private float dashingTime = 0.2f;
    private float dashingCooldown = 1f;

    public float initalSpeed;
    public float Speed;
    private Vector3 cursorPos;


    public bool isDead;

    GunSystem gunSystem;
    private Animator animator;
    private Rigidbody rigidbody;
    public Transform Muzzle;
    MuzzleFlash muzzleFlash;

    bool canDash;
    bool isDashing;

    TrailRenderer trailRenderer;

    void Start()
    {
        canDash = true;
        isDead = false;
        Speed = initalSpeed;
        CurrentState = States.Idle;
        gunSystem = GunSystem.instance;
        gunSystem.Muzzle = Muzzle;
        muzzleFlash = Muzzle.GetComponent<MuzzleFlash>();
        animator = GetComponent<Animator>();
        rigidbody = GetComponent<Rigidbody>();
        trailRenderer = GetComponent<TrailRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead)
        {
            animator.SetBool("isMoving", false);
            // Kinematic stops physics from moving the body any further while the death animation
            // plays.
            rigidbody.isKinematic = true;
            return;
        }
        PlayerMovement();
        PlayerTowards();
        AnimationController();
    }

    private void PlayerMovement()
    {
        if (isDashing)
        {
            return;
        }

        float hInput = Input.GetAxis("Horizontal");
        float vInput = Input.GetAxis("Vertical");

        Vector3 direction = Vector3.zero;

        // Each axis value is used only while one of its keys is held; otherwise that component of
        // direction stays zero.
        if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S))
        {
            CurrentState = States.Moving;
            direction += Vector3.forward * vInput * Speed;
            animator.SetFloat("Speed", 1);
        }
        else
        {
            direction.y = 0;
        }

        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            CurrentState = States.Moving;
            direction += Vector3.right * hInput * Speed;
            animator.SetFloat("Speed", 1);
        }
        else
        {
            direction.x = 0;
        }

        // State becomes Idle only when both components are zero, and a Mouse0 press further down
        // can still change it to Attack in the same frame.
        if (direction == Vector3.zero)
        {
            CurrentState = States.Idle;
            animator.SetFloat("Speed", 0);
        }

        // Velocity is replaced each frame rather than added to. Because direction.y is always 0,
        // this also zeroes vertical speed.
        rigidbody.velocity = direction;

        if (Input.GetKey(KeyCode.Mouse0))
        {
            CurrentState = States.Attack;
            Attack();
        }

        if (Input.GetKeyDown(KeyCode.Space) && canDash)
        {
            StartCoroutine(Dash(direction));
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Reload();
        }
    }

    private void PlayerTowards()
    {
        Vector3 mousePos = Input.mousePosition;

        // Using the player's screen depth makes ScreenToWorldPoint land at the player's distance
        // from the camera. Setting y to 0 puts the look target on the ground plane.
        mousePos.z = Camera.main.WorldToScreenPoint(this.transform.position).z;
        cursorPos = new Vector3((Camera.main.ScreenToWorldPoint(mousePos).x), 0f, Camera.main.ScreenToWorldPoint(mousePos).z);
        transform.LookAt(cursorPos);
    }

    private void AnimationController()
    {
        switch (CurrentState)
        {
            case States.Idle:
                animator.SetBool("isMoving", false);
                break;

            case States.Moving:
                animator.SetBool("isMoving", true);
                break;


            // Dashing only sets Speed to 2, and isMoving keeps whatever value it had last.
            case States.Dashing:
                animator.SetFloat("Speed", 2);
                break;

            case States.Attack:
                break;
        }
    }

    private void Attack()
    {
        // Fire reports whether a shot happened, and the animation, flash and sound play only when
        // it returns true.
        if (gunSystem.Fire())
        {
            animator.SetTrigger("Attack");
            muzzleFlash.Activate();
            SoundManager.instance.PlaySound(ShootSound);
        }
    }

    private void Reload()
    {
        gunSystem.ReloadBullets(ReloadSound);
        animator.SetTrigger("Reload");
    }

    IEnumerator Dash(Vector3 direction)
    {
        canDash = false;
        isDashing = true;
        // Standing still (idle or firing) the dash goes in the facing direction, because the input
        // direction is zero.
        if(direction == Vector3.zero)
        {
            rigidbody.velocity = transform.forward * dashingPower;
        }
        else
        {
            rigidbody.velocity = direction * dashingPower;
        }
        CurrentState = States.Dashing;
        
        trailRenderer.emitting = true;
        // The velocity set above lasts dashingTime (0.2 s) because PlayerMovement is skipped.
        // After that, the next Update sets velocity from input again.
        yield return new WaitForSeconds(dashingTime);
        trailRenderer.emitting = false;
        isDashing = false;
        yield return new WaitForSeconds(dashingCooldown);

        canDash = true;
    }

}
