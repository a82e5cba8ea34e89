/*
 * Drives one enemy. A coroutine runs every 0.25 s and checks whether an Obstacle collider hides
 * the player. If one does, it replans an A* route over the dungeon's waypoint graph; if not and
 * the player is in range, it starts an attack. Each frame, Update moves the body along that route
 * or straight at the player. The route fields, graph reference and AStarSearch come from the
 * Pathfinder base. All four attacks share the NextAttackTime cooldown, and the coroutine restores
 * state and speed on every tick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : Pathfinder
{
    public enum States { Idle, Moving, Attacking}

    /// <summary>
    /// Written only by UpdatePath and read by Update; Idle is never assigned here.
    /// </summary>
    private States CurrentState;

    public List<GameObject> Enemies;

    public float AttackRange;

    /// <summary>
    /// Serves both as the cooldown between attacks and as how long a stab keeps the hit box open;
    /// HitBox also reads it.
    /// </summary>
    public float InvokeTime;
    public float NextAttackTime;

    public bool isBoss;

    /// <summary>
    /// Chooses the attack in CastSpell: 0 stab, 1 spit, 2 dash, 3 summon; bosses overwrite it on
    /// every cast.
    /// </summary>
    [SerializeField] private int EnemyType;

    private Player player;

    /// <summary>
    /// Speed restored on every coroutine tick, undoing the zero set by Stab, Spit and SummonEnemy.
    /// </summary>
    public float initalSpeed = 10f;

    public float moveSpeed = 10f;

    [SerializeField]
    private bool wayBlocked;

    public float minDistance = 0.1f;

    public GameObject BulletPrefab;
    public Transform Muzzle;

    private Animator animator;

    private RaycastHit hit;

    public HitBox hitBox;

    Enemy enemy;

    /// <summary>
    /// A dash pushes at 12 units per second for 0.3 s, about 3.6 units, then waits 1 s before
    /// canDash is set again.
    /// </summary>
    private float dashingPower = 12f;
    private float dashingTime = 0.3f;
    private float dashingCooldown = 1f;
    private bool canDash;
    private bool isDashing;


    private TrailRenderer trailRenderer;
    void Start()
    {
        canDash = true;

        moveSpeed = initalSpeed;

        enemy = GetComponent<Enemy>();

        trailRenderer = GetComponent<TrailRenderer>();

        // The waypoint graph is found by tag, so an object with that tag and a WaypointGraph must
        // already exist when the enemy starts.
        graphNodes = GameObject.FindGameObjectWithTag("dougeon visualizer").GetComponent<WaypointGraph>();

        animator = GetComponent<Animator>();
        // The start node is the one whose position exactly equals the spawn point; if none
        // matches, currentNodeIndex keeps its prior value.
        foreach (var node in graphNodes.graphNodes)
        {
            if (node.transform.position == transform.position)
            {
                currentNodeIndex = node.GetComponent<LinkedNodes>().index;
                break;
            }
        }

        // Seeds the path with one entry, so ReplanPath can read its last element before any
        // search has run.
        currentPath.Add(currentNodeIndex);

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        StartCoroutine(UpdatePath());
    }

    private void Update()
    {
        // After the player reference is gone, the enemy does nothing.
        if (player == null)
        {
            return;
        }

        if (CurrentState == States.Moving)
        {
            animator.SetBool("Walk Forward", true);
            // A blocked line of sight means following path nodes; a clear one means heading
            // straight for the player.
            if (wayBlocked)
            {
                Move();
            }
            else
            {
                TowradsTarget();
            }
        }
        else if (CurrentState == States.Attacking)
        {
            animator.SetBool("Walk Forward", false);
            transform.LookAt(player.transform);
        }
    }


    private IEnumerator UpdatePath()
    {
        // Path and attack decisions run four times a second rather than every frame.
        float refreshRate = 0.25f;


        while (player != null)
        {
            wayBlocked = AvoidObstacle();
            // Each tick starts again in Moving at full speed, so an attack's stop lasts at most
            // one tick.
            CurrentState = States.Moving;
            moveSpeed = initalSpeed;
            if (wayBlocked)
            {
                ReplanPath();
            }

            // Attacks need both a clear line and a distance below AttackRange.
            if (wayBlocked == false && Vector3.Distance(transform.position, player.transform.position) < AttackRange)
            {
                CurrentState = States.Attacking;
                CastSpell();
            }

            yield return new WaitForSeconds(refreshRate);
        }

    }

    private bool AvoidObstacle()
    {
        // The ray starts 1 unit above the pivot and hits only the Obstacle layer; the tag check
        // must also pass to count as blocked.
        if (Physics.Linecast(transform.position + Vector3.up * 1f, player.transform.position, out hit, LayerMask.GetMask("Obstacle")))
        {
            if (hit.collider.tag == ("Obstacle"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private void TowradsTarget()
    {
        transform.LookAt(player.transform.position);
        // Speed is doubled here, so moveSpeed 10 covers 20 units per second.
        Vector3 newPosition = Vector3.MoveTowards(transform.position, player.transform.position, moveSpeed * 2 * Time.deltaTime);
        GetComponent<Rigidbody>().MovePosition(newPosition);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Touching a node trigger updates which graph node the enemy stands on, the start used for
        // the next search.
        if (other.tag == "node")
        {
            currentNodeIndex = other.GetComponent<LinkedNodes>().index;
        }



    }
    private void Move()
    {
        if (currentPath.Count > 0)
        {
            Vector3 targetVector = graphNodes.graphNodes[currentPath[currentPathIndex]].transform.position;
            transform.LookAt(targetVector);

            var newPosition = Vector3.MoveTowards(transform.position, targetVector, moveSpeed * 2 * Time.deltaTime);

            GetComponent<Rigidbody>().MovePosition(newPosition);
            // Moves on to the next path node only within minDistance, and never beyond the last
            // one.
            if (Vector3.Distance(transform.position, graphNodes.graphNodes[currentPath[currentPathIndex]].transform.position) <= minDistance && currentPathIndex < currentPath.Count - 1)
            {
                currentPathIndex++;
            }
            currentNodeIndex = graphNodes.graphNodes[currentPath[currentPathIndex]].GetComponent<LinkedNodes>().index;
        }
    }


    private void ReplanPath()
    {
        // Searches again only when the player's node is not the current goal, and the enemy is not
        // already at that node.
        if (Vector3.Distance(transform.position, graphNodes.graphNodes[player.currentNodeIndex].transform.position) > minDistance && currentPath[currentPath.Count - 1] != player.currentNodeIndex)
        {
            currentPath = AStarSearch(currentNodeIndex, player.currentNodeIndex);
            currentPathIndex = 0;
        }
    }

    private void CastSpell()
    {
        // Before the cooldown ends the call does nothing, and NextAttackTime stays unchanged.
        if (Time.time < NextAttackTime)
        {
            return;
        }

        if (isBoss)
        {
            // Integer Range excludes 4, so bosses pick 1 to 3 and never stab.
            EnemyType = UnityEngine.Random.Range(1, 4);
        }

        switch (EnemyType)
        {
            case 0:
                {
                    Stab();
                    break;
                }
            case 1:
                {
                    Spit();
                    break;
                }
            case 2:
                {
                    if (canDash)
                    {
                        StartCoroutine(Dash());
                    }                     
                    break;
                }
            case 3:
                {
                    SummonEnemy();
                    break;
                }
            default:
                break;
        }
        // The cooldown restarts even when a dash was skipped because canDash was false.
        NextAttackTime = InvokeTime + Time.time;
    }

    private void Stab()
    {
        moveSpeed = 0;
        SoundManager.instance.PlaySound(enemy.StabSound);
        hitBox.gameObject.SetActive(true);
        // The hit box shuts after InvokeTime unless HitBox deactivates it earlier on contact.
        Invoke("closeHitBox", InvokeTime);
        animator.SetTrigger("Stab Attack");
    }
    private void Spit()
    {
        moveSpeed = 0;
        var bullet = Instantiate(BulletPrefab,Muzzle.position,Muzzle.rotation);
        bullet.GetComponent<Bullet>().Damage = enemy.Attack;
        bullet.GetComponent<Bullet>().TargetTag = "Player";
        SoundManager.instance.PlaySound(enemy.SpitSound);
        animator.SetTrigger("Cast Spell");
    }

    IEnumerator Dash()
    {
        canDash = false;
        isDashing = true;
        moveSpeed = initalSpeed;
        // Velocity is set along the facing direction.
        GetComponent<Rigidbody>().velocity = transform.forward * dashingPower;
        hitBox.gameObject.SetActive(true);
        trailRenderer.emitting = true;
        yield return new WaitForSeconds(dashingTime);
        trailRenderer.emitting = false;
        closeHitBox();
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        isDashing = false;
        yield return new WaitForSeconds(dashingCooldown);
        canDash = true;

    }

    private void SummonEnemy()
    {
        moveSpeed = 0;
        var position = transform.position;
        // Integer Range gives -1 or 0, and the same value shifts both x and z.
        var random = UnityEngine.Random.Range(-1, 1);
        position = new Vector3(position.x + random, position.y, position.z + random);
        DougeonVisualizer.instance.SummonEnemy(position);
        SoundManager.instance.PlaySound(enemy.SpitSound);
        animator.SetTrigger("Cast Spell");
    }

    private void closeHitBox()
    {
        hitBox.Deactivate();
    }
}
