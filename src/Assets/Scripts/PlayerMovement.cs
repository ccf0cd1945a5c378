/*
 * Moves the player's Rigidbody2D according to the form flag in PlayerController. The rabbit runs
 * along X under downward gravity and jumps upward. The duck takes horizontal input on Y, jumps
 * along +X, and gets a +X push while in water, with world gravity pointing toward -X.
 * IsTouchingTheGround is shared with PlayerGraphics. While the graphics transformation runs,
 * velocity is held at zero.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class PlayerMovement : MonoBehaviour
{
    [Space(5)]
    [Header("Rabbit")]
    [SerializeField] private float rabbitSpeed = 5f;
    [SerializeField] private float rabbitJumpForce = 3f;

    [Space(5)]

    [Header("Duck")]
    [SerializeField] private float duckJumpForce = 3f;

    //rabbit and Duck jump detection components
    [SerializeField] private LayerMask groundMask;

    [SerializeField] private Transform rabbitGroundDetection;
    [SerializeField] private Vector2 rabbitGroundDetectionArea;

    [SerializeField] private Transform duckGroundDetection;
    [SerializeField] private Vector2 duckGroundDetectionArea;

    [SerializeField] private Transform duckFloatDetection;
    [SerializeField] private float floatSpeed;
    [SerializeField] private LayerMask waterMask;


    // cache
    private PlayerController controller;
    private Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        controller = GetComponent<PlayerController>();
        // Physics2D.gravity is global, so it is reset on each load to match the rabbit form that
        // isRabbit starts in.
        Physics2D.gravity = new Vector2(0, -9.81f);
    }

    void Update()
    {
        if (controller.graphics.isTransforming)
        {
            // Zeroed every frame so the body stays put while the camera turns.
            rb.velocity = Vector2.zero;
            return;
        }

        MoveHorizontally();
        // A jump happens only on the frame Space goes down, and only while the current form's
        // detection box overlaps ground.
        if (Input.GetKeyDown(KeyCode.Space) && IsTouchingTheGround())
        {
            Jump();
        }
        if (!controller.isRabbit)
        {
            Float();
        }
    }

    
    /// <summary>
    /// The rabbit writes input into X and keeps Y. The duck writes -rabbitSpeed times input into Y
    /// and keeps X; for example, rabbitSpeed 5 and input 1 give a Y velocity of -5.
    /// </summary>
    private void MoveHorizontally()
    {
        if (controller.isRabbit)
        {
            rb.velocity = new Vector2(rabbitSpeed * Input.GetAxis("Horizontal"), rb.velocity.y);
        }
        else
        {
            rb.velocity = new Vector2(rb.velocity.x, -rabbitSpeed * Input.GetAxis("Horizontal"));
        }
    }
    private void Jump()
    {
        
        if (controller.isRabbit)
        {
            // Clearing the velocity along the gravity axis before the impulse gives every jump the
            // same strength, whatever the fall speed. The duck branch clears X, which is its
            // gravity axis.
            rb.velocity = new Vector2(rb.velocity.x, 0);
            rb.AddForce(new Vector2(0, rabbitJumpForce), ForceMode2D.Impulse);
        }
        else
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
            rb.AddForce(new Vector2(duckJumpForce, 0), ForceMode2D.Impulse);
        }
    }
    
    /// <summary>
    /// Must run after isRabbit has been toggled, because it sets gravity for the new form.
    /// </summary>
    public void ChangeGravity()
    {
        if (controller.isRabbit)
        {
            Physics2D.gravity = new Vector2(0, -9.81f);
        }
        else
        {
            Physics2D.gravity = new Vector2(-9.81f, 0);
        }
    }

    /// <summary>
    /// Uses a single point at duckFloatDetection, tested against waterMask. The force is scaled by
    /// deltaTime, so floatSpeed 120 at 60 frames per second adds about 2 per frame along +X,
    /// against the duck's -X gravity.
    /// </summary>
    private void Float()
    {
        if (Physics2D.OverlapPoint(duckFloatDetection.position, waterMask) != null)
        {
            rb.AddForce(new Vector2(floatSpeed * Time.deltaTime, 0), ForceMode2D.Force);
        }
    }

    /// <summary>
    /// The area vector is added to and subtracted from the point, so it acts as a half-extent:
    /// (0.5, 0.1) checks a 1 by 0.2 box.
    /// </summary>
    public bool IsTouchingTheGround()
    {
        Collider2D ground;
        if (controller.isRabbit)
        {
            ground = Physics2D.OverlapArea(
            (Vector2)rabbitGroundDetection.position - rabbitGroundDetectionArea,
            (Vector2)rabbitGroundDetection.position + rabbitGroundDetectionArea,
            groundMask);
        }
        else
        {
            ground = Physics2D.OverlapArea(
            (Vector2)duckGroundDetection.position - duckGroundDetectionArea,
            (Vector2)duckGroundDetection.position + duckGroundDetectionArea,
            groundMask);
        }
        if (ground != null)
        {
            return true;
        }
        return false;
    }

    private void OnDrawGizmosSelected()
    {
        //rabbit jump detection area
        Gizmos.color = Color.red;
        // The area is doubled here so the drawn box matches the half-extents used in
        // IsTouchingTheGround.
        Gizmos.DrawWireCube(rabbitGroundDetection.position, rabbitGroundDetectionArea * 2f);
        //duck jump detection area
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(duckGroundDetection.position, duckGroundDetectionArea * 2f);
    }


}
