/*
 * Drives one character of a linked pair. Move only records the input axes and picks a STATE, and
 * FixedUpdate turns that state into velocity, a ground raycast, animator flags and the
 * death-and-respawn slide. Jump height follows a curve sampled at jumpPercent, which advances
 * while Jump is set and resets only when the ground ray hits after the curve passes 1. Kill
 * spreads to the friend, so both characters die together, and after sliding back to spawnPoint
 * Respawn restores collision and physics. The idle animation keeps time by reading hitInterval
 * from the object named "Wave Generator".
 */
using UnityEngine;

public class BaseCharacterController : MonoBehaviour
{
    public Transform spawnPoint;
    /// <summary>
    /// The other character of the pair; Kill calls into it without a null check, so it must be
    /// assigned.
    /// </summary>
    public BaseCharacterController friend;
    WaveGenerator IntervalScript;

    public bool Jump;
    private bool canJump = true;
    public Animator playerAnimator;

    /// <summary>
    /// Move compares states with &lt;, so this order matters: IDLE, MOVINGLEFT and MOVINGRIGHT are
    /// the only values below INAIR.
    /// </summary>
    public enum STATE {IDLE, MOVINGLEFT, MOVINGRIGHT, INAIR, DEAD, PAUSED, WON};
    public STATE state;

    Rigidbody2D rb;
    
    [SerializeField]
    float maxMovementSpeed;

    [SerializeField]
    float maxJumpHeight;

    public AnimationCurve accelerationRate;
    public AnimationCurve jumpRate;

    [SerializeField]
    float jumpSpeed;

    [SerializeField]
    float deathLerpSpeed;

    [SerializeField]
    float RaycastLength;

    public LayerMask layerMask;

    float horizontal;
    float vertical;

    float currentJumpVelocity;
    float acceletationPercent;
    /// <summary>
    /// Position along jumpRate: 0 on the ground, rising to about 2 during a jump, and set to 1.55
    /// when the character leaves a surface without jumping.
    /// </summary>
    float jumpPercent;

    public AnimationCurve deathLerp;
    float deathPercentage;
    Vector3 deathLocation;

    void Awake()
    {
        IntervalScript = GameObject.Find("Wave Generator").GetComponent<WaveGenerator>();

        playerAnimator = GetComponent<Animator>();

        rb = GetComponent<Rigidbody2D>();
        horizontal = 0;
        vertical = 0;

        deathPercentage = 0;
    }

    void FixedUpdate()
    {
        if (state != STATE.DEAD && state != STATE.WON)
        {
            playerAnimator.SetBool("Dead", false);

            // Example: with jumpSpeed 2 and a 0.02 s fixed step, each step adds 0.04, so the curve
            // passes 1 after about 25 steps and stops advancing once it reaches 2.
            if (Jump && jumpPercent < 2f)
            {
                jumpPercent += Time.fixedDeltaTime * jumpSpeed;
            }            

            // Vertical speed always comes from the curve, even on the ground where jumpPercent is
            // 0, so the value of jumpRate at 0 sets the resting vertical velocity.
            rb.velocity = new Vector2(horizontal * maxMovementSpeed, jumpRate.Evaluate(jumpPercent) * maxJumpHeight);

            // The ray starts half the transform's y scale below its position, points straight
            // down, and is limited by RaycastLength and layerMask.
            RaycastHit2D down = Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y - transform.localScale.y / 2), -Vector2.up, RaycastLength, layerMask);

            // Requiring jumpPercent above 1 stops the ray from ending a jump during takeoff, while
            // the feet are still near the ground.
            if (down && jumpPercent > 1f)
            {
                Jump = false;
                canJump = true;
                jumpPercent = 0;
                state = STATE.IDLE;
            }

            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y - transform.localScale.y / 2, transform.position.z), -Vector2.up, Color.red, 0.1f);

            if (state == STATE.IDLE)
            {
                // hitInterval is true only for the fixed step in which a beat lands, so this
                // trigger fires once per beat.
                if (IntervalScript.hitInterval)
                {
                    playerAnimator.SetTrigger("SwapOnBeat");
                }
            }

            if (state == STATE.MOVINGLEFT || state == STATE.MOVINGRIGHT)
            {
                playerAnimator.SetBool("Walking", true);

                if (state == STATE.MOVINGLEFT)
                {
                    GetComponent<SpriteRenderer>().flipX = true;
                }
                else if (state == STATE.MOVINGRIGHT)
                {
                    GetComponent<SpriteRenderer>().flipX = false;
                }
            }
            else
            {
                playerAnimator.SetBool("Walking", false);
            }

            if (state == STATE.INAIR)
            {
                playerAnimator.SetBool("Jumping", true);
            }
            else
            {
                playerAnimator.SetBool("Jumping", false);
            }

            // Falling below -200 counts as a death, which also kills the friend.
            if (transform.position.y < -200)
            {
                Kill();
            }
        }
        else if (state == STATE.DEAD)
        {
            playerAnimator.SetBool("Dead", true);

            // Example: with deathLerpSpeed 0.5 the slide from deathLocation to the spawn point
            // takes about two seconds before Respawn runs.
            if (deathPercentage < 1)
            {
                deathPercentage += Time.deltaTime * deathLerpSpeed;

                float lerpAmount = deathLerp.Evaluate(deathPercentage);

                transform.position = Vector2.Lerp(deathLocation, spawnPoint.position, lerpAmount);
            }
            else
            {
                Respawn();
            }
        }
        else if (state == STATE.WON)
        {
            rb.velocity = new Vector2(0, 0);
            playerAnimator.SetBool("Walking", false);
            playerAnimator.SetBool("Won", true);
        }
    }

    /// <summary>
    /// Horizontal input changes the state only while on the ground, and a positive vertical input
    /// starts a jump only while canJump holds; the exit callbacks clear canJump and landing
    /// restores it.
    /// </summary>
    public void Move(float _horizontal, float _vertical)
    {
        if (state != STATE.DEAD && state != STATE.WON)
        {
            horizontal = _horizontal;
            vertical = _vertical;

            if (horizontal > 0)
            {
                if (state < STATE.INAIR)
                {
                    state = STATE.MOVINGRIGHT;
                }
            }
            else if (horizontal < 0)
            {
                if (state < STATE.INAIR)
                {
                    state = STATE.MOVINGLEFT;
                }
            }
            else
            {
                // Zero input turns any state except INAIR into IDLE, including PAUSED.
                if(state != STATE.INAIR)
                {
                    state = STATE.IDLE;
                }
            }

            if (vertical > 0 && canJump)
            {
                Jump = true;
                state = STATE.INAIR;
            }
        }
        else if(state == STATE.WON)
        {
            // After a win, the stored input is cleared so nothing more moves the character.
            horizontal = 0;
            vertical = 0;
        }
    }

    void CalculateRayLocations() {

    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Deadly")
        {
            Kill();
        }
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "Moving")
        {
            // Parenting to a "Moving" object makes the character ride along with it until the
            // contact ends.
            gameObject.transform.parent = col.gameObject.transform;
        }
    }

    /// <summary>
    /// Leaving any contact without jumping starts a fall. Jump is set and jumpPercent moves to
    /// 1.55, so the landing check is armed at once, and canJump stays off until the ground ray
    /// hits.
    /// </summary>
    private void OnCollisionExit2D(Collision2D col)
    {
        canJump = false;

        if (Jump == false)
        {
            Jump = true;
            jumpPercent = 1.55f;
            if (state != STATE.DEAD)
            {
                state = STATE.INAIR;
            }
        }

        if(col.gameObject.tag == "Moving")
        {
            gameObject.transform.parent = null;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Deadly")
        {
            Kill();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        canJump = false;

        if (Jump == false)
        {
            Jump = true;
            jumpPercent = 1.55f;
            if(state != STATE.DEAD)
            {
                state = STATE.INAIR;
            }
        }
    }

    /// <summary>
    /// DEAD is set before friend.Kill is called, so the mutual calls stop after one round: each
    /// side skips a friend that is already DEAD.
    /// </summary>
    public void Kill()
    {
        state = STATE.DEAD;

        if (friend.state != STATE.DEAD)
        {
            friend.Kill();
        }

        // With the collider off and the body kinematic, the death slide passes through level
        // geometry; alpha 0.6 marks the ghost.
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().isKinematic = true;

        Color col = GetComponent<SpriteRenderer>().material.color;
        GetComponent<SpriteRenderer>().material.color = new Color(col.r, col.g, col.b, 0.6f);

        deathLocation = transform.position;
        deathPercentage = 0;
    }

    public void Win()
    {
        state = STATE.WON;
    }

    public void Respawn()
    {
        // The new position takes spawnPoint's x and y and sets z to 0.
        transform.position = new Vector3(spawnPoint.position.x, spawnPoint.position.y);
        state = STATE.IDLE;

        GetComponent<Collider2D>().enabled = true;
        GetComponent<Rigidbody2D>().isKinematic = false;
        Color col = GetComponent<SpriteRenderer>().material.color;
        GetComponent<SpriteRenderer>().material.color = new Color(col.r, col.g, col.b, 1);
    }   
    
    bool AboveGround()
    {
        RaycastHit2D down = Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y - transform.localScale.y / 2), 
                            -Vector2.up, 0.5f, layerMask);

        return down;
    }
}
