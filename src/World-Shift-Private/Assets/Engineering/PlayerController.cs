using System.Collections;
using TMPro;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rb;
    private Animator animator;
    private SpriteRenderer sr;
    private AudioSource audioSource;
    [SerializeField] private GameObject messageBox;

    public float horizontalMove;
    public float verticalMove;
    public float shiftTime;

    public float baseSpeed;
    public float runSpeed;
    private float currentSpeed;
    public float jumpForce;

    public bool canShift1;
    public bool canShift2;
    public int pushableLayer;
    public int layer1;
    public int layer2;
    public bool layer1Collision;
    public bool layer1Overlap;
    public bool layer2Collision;
    public bool layer2Overlap;
    public bool grounded;
    bool pushing;
    public bool stepping;
    bool wall;

    public AudioClip walk, run, jump, land;

    /// <summary>
    /// Update and the collision callbacks assume that the Rigidbody2D, SpriteRenderer, AudioSource
    /// and Animator are all on this object.
    /// </summary>
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    void Update() //Most of this is just playing sounds, animations, and setting the player to the proper direction
    { 
        // currentSpeed is set further down, so this uses last frame's value. On the first frame it
        // is 0.
        horizontalMove = Input.GetAxisRaw("Horizontal") * currentSpeed;
        animator.SetFloat("Speed", Mathf.Abs(horizontalMove));
        if (horizontalMove > 0)
        {
            sr.flipX = true;
        }
        else if (horizontalMove < 0)
        {
            sr.flipX = false;
        }
        // A clip only starts when nothing is playing, so a jump or land sound finishes before the
        // footsteps resume.
        if ((Mathf.Abs(horizontalMove) > 0) && !audioSource.isPlaying && grounded)
        {
            // Above 5 units per second the run clip plays. runSpeed must be above 5 and baseSpeed
            // at most 5 for the two clips to differ.
            if (Mathf.Abs(horizontalMove) > 5)
            {
                audioSource.clip = run;
            }
            else
            {
                audioSource.clip = walk;
            }
            audioSource.loop = true;
            audioSource.Play();
        }
        else if (horizontalMove == 0)
        {
            audioSource.Stop();
            audioSource.loop = false;
        }

        // Below -9.8, verticalMove keeps its last value. Otherwise it is one gravity step clamped
        // to gravity.y..jumpForce. For example, gravity -9.81 at 60 fps with vy 2 gives 2 - 0.1635
        // = 1.84.
        if (rb.velocity.y > -9.8f) //used to stop high velocity objects.
        {
            verticalMove = Mathf.Clamp(rb.velocity.y + Physics2D.gravity.y * Time.deltaTime, Physics2D.gravity.y, jumpForce);
        } 

        if (Input.GetButton("Run") && grounded)
        {
            currentSpeed = runSpeed;
        }
        else
        {
            currentSpeed = baseSpeed;
        }

        // Comes after the gravity step, so this frame's velocity uses jumpForce.
        if (Input.GetButtonDown("Jump") && grounded)
        {
            audioSource.clip = jump;
            audioSource.loop = false;
            audioSource.Play();
            animator.Play("Jump");
            verticalMove = jumpForce;
        }

        if (Input.GetButtonDown("Shift1") && canShift1)
        {
            Shift(layer1);
        }
        else if (Input.GetButtonDown("Shift1") && !canShift1)
        {
            StartCoroutine(ShiftError());
        }

        if (Input.GetButtonDown("Shift2") && canShift2)
        {
            Shift(layer2);
        }
        else if (Input.GetButtonDown("Shift2") && !canShift2)
        {
            StartCoroutine(ShiftError());
        }

        if (Mathf.Abs(horizontalMove) <= 0)
        {
            animator.SetBool("Pushing", false);
        }
        // Runs every frame after Shift, so an overlap flag can turn collision back on for a layer
        // that Shift just ignored.
        ChangeLayerCollision();
        Move();
    }

    void Move() //Moves the player by editing the velocity of the ridgidbody.
    {
        // Velocity is replaced outright each frame. Other forces only carry over through the read
        // of rb.velocity.y.
        rb.velocity = new Vector2(horizontalMove, verticalMove);
    }



    /// <summary>
    /// Pressing the key for the current layer turns it off, leaving the player on neither layer.
    /// Picking the other layer turns the current one off, so both collision flags are never true
    /// together.
    /// </summary>
    void Shift(int layerIndex)
    {
        if (layerIndex == layer1)
        {
            if (layer1Collision)
            {
                Physics2D.IgnoreLayerCollision(gameObject.layer, layerIndex, true);
                layer1Collision = false;
            }
            else if (!layer1Collision)
            {
                Physics2D.IgnoreLayerCollision(gameObject.layer, layerIndex, false);
                Physics2D.IgnoreLayerCollision(gameObject.layer, layer2, true);
                layer1Collision = true;
                layer2Collision = false;
            }
        }

        if (layerIndex == layer2)
        {
            if (layer2Collision)
            {
                Physics2D.IgnoreLayerCollision(gameObject.layer, layerIndex, true);
                layer2Collision = false;
            }
            else if (!layer2Collision)
            {
                Physics2D.IgnoreLayerCollision(gameObject.layer, layerIndex, false);
                Physics2D.IgnoreLayerCollision(gameObject.layer, layer1, true);
                layer1Collision = false;
                layer2Collision = true;
            }
        }
    }

    void ChangeLayerCollision()
    {
        if (!layer1Overlap && !layer2Overlap && !layer1Collision && !layer2Collision) //if the player is not overlapping any layers and for some reason has not found a layer to be on, it sets the player on both layers. It's a workaround for some odd behavior caused by some of the assets I made.
        {
            Physics2D.IgnoreLayerCollision(gameObject.layer, layer1, true);
            Physics2D.IgnoreLayerCollision(gameObject.layer, layer2, true);
        }
        else if (layer1Overlap || layer2Collision) //these two else ifs just set the player to the layer they are currently overlapping, or if they arent overlapping but are on one, use that.
        {
            // These branches only ever turn collision back on. Ignoring is left to Shift and the
            // first branch.
            Physics2D.IgnoreLayerCollision(gameObject.layer, layer2, false);
        }
        else if (layer2Overlap || layer1Collision)
        {
            Physics2D.IgnoreLayerCollision(gameObject.layer, layer1, false);
        }
    }

    private void OnTriggerStay2D(Collider2D collision) //tells the player it is colliding with a wall.
    {
        if (collision.CompareTag("Wall"))
        {
        wall = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision) //lets the player know they are no longer colliding with a wall.
    {
        if (collision.CompareTag("Wall"))
        {
        wall = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) //Basially lets you know when you are on the ground, but also sets off some animations and sounds.
    {
        if (collision.gameObject.CompareTag("Pushable") && Mathf.Abs(horizontalMove) > 0)
        {
            animator.SetBool("Pushing", true);
        }

        // Touching something while inside a Wall trigger plays the land sound but does not set
        // grounded.
        if (!grounded)
        {
            if (!wall)
            {
                grounded = true;
                animator.Play("Landing");
                animator.SetBool("Grounded", grounded);
            }
            audioSource.clip = land;
            audioSource.loop = false;
            audioSource.Play();
        }
    }

    private void OnCollisionStay2D(Collision2D collision) //this is pretty much just to make it easy to see if the player is pushing an object (and toggle the animation), but again, lets you know when you are grounded.
    {
        if (collision.gameObject.CompareTag("Pushable") && Mathf.Abs(horizontalMove) > 0 && !pushing)
        {
            pushing = true;
            animator.SetBool("Pushing", pushing);
        }
        else if (Mathf.Abs(horizontalMove) == 0)
        {
            pushing = false;
            animator.SetBool("Pushing", pushing);
        }

        // Any contact outside a Wall trigger counts as ground, including the side of a block.
        if (!wall)
        {
            grounded = true;
            animator.SetBool("Grounded", grounded);
        }
    }

    private void OnCollisionExit2D(Collision2D collision) //lets the player know they aren't grounded anymore.
    {
        if (collision.gameObject.CompareTag("Pushable"))
        {
            animator.SetBool("Pushing", false);
        }
        // Leaving any one collider clears grounded, even if another contact remains.
        // OnCollisionStay sets it again on the next physics step.
        grounded = false;
        animator.SetBool("Grounded", grounded);
    }

    IEnumerator ShiftError() //if the player attempts to shift when they couldn't, an error message pops up. It's also garbage.
    {
        TMP_Text txt = messageBox.GetComponentInChildren<TMP_Text>();
        messageBox.SetActive(true);
        txt.text = "Shifting here is a bad idea.";
        yield return new WaitForSeconds(1);
        txt.text = "";
        messageBox.SetActive(false);
    }
}
