/*
 * Drives the player's visuals each frame: it picks an animator state from the current form, ground
 * contact and horizontal input, and mirrors the sprite toward the pressed direction. Pressing R
 * starts a coroutine that turns the camera 90 degrees over transitionTime. The coroutine then
 * flips the controller's isRabbit flag and asks PlayerMovement to reorient gravity. While it runs,
 * this Update and PlayerMovement's Update both skip their normal work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PlayerController))]
public class PlayerGraphics : MonoBehaviour
{
    [SerializeField] private bool canSwap = true;
    [SerializeField] private float transitionTime = 1f;
    [SerializeField] private Transform gfx;
    [SerializeField] private Transform cam;
    [SerializeField] private Animator animator;
    /// <summary>
    /// Starts as "Idle", so ChangeAnimation does not replay the state it assumes is already
    /// playing.
    /// </summary>
    private string currentAnimation = "Idle";



    /// <summary>
    /// True from the start of the Transform coroutine until just before gravity changes;
    /// PlayerMovement holds velocity at zero while it is set.
    /// </summary>
    public bool isTransforming { get; private set; }

    //cache
    private PlayerController controller;

    void Awake()
    {
        controller = GetComponent<PlayerController>();

        // Falls back to the main camera when none is assigned, so a camera tagged as main must
        // exist when Awake runs.
        if (cam == null)
        {
            cam = Camera.main.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Returning here stops a second R press from starting an overlapping coroutine, and
        // freezes animation and flipping during the camera turn.
        if (isTransforming)
        {
            return;
        }

        if (canSwap && Input.GetKeyDown(KeyCode.R))
        {
            StartCoroutine(Transform());
        }

        Animations();
        FlipSprite();
    }

    private void Animations()
    {
        if (controller.isRabbit) //is a rabbit
        {
            // The ground check uses the detection box of the current form, so the same position
            // can count as grounded for one form and airborne for the other.
            if (!controller.movement.IsTouchingTheGround()) //is jumping
            {
                ChangeAnimation("Rabbit Jumping");
            }
            else if (Input.GetAxisRaw("Horizontal") != 0) //is running
            {
                ChangeAnimation("Rabbit Running");
            }
            else
            {
                ChangeAnimation("Idle");
            }
        }
        else //is a duck
        {
            if (!controller.movement.IsTouchingTheGround()) //is flying
            {
                ChangeAnimation("Duck Flying");
            }
            else if (Input.GetAxisRaw("Horizontal") != 0) //is running
            {
                ChangeAnimation("Duck Running");
            }
            else
            {
                ChangeAnimation("Idle");
            }
        }
    }


    /// <summary>
    /// Only raw axis values of exactly -1 or 1 change the scale; at 0 the last facing is kept. The
    /// duck form mirrors along local Y rather than X.
    /// </summary>
    private void FlipSprite()
    {
        if (controller.isRabbit) //rabbit
        {
            if (Input.GetAxisRaw("Horizontal") == -1)
            {
                gfx.transform.localScale = new Vector3(-1, 1, 1);
            }
            else if (Input.GetAxisRaw("Horizontal") == 1)
            {
                gfx.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else //duck
        {
            if (Input.GetAxisRaw("Horizontal") == -1)
            {
                gfx.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (Input.GetAxisRaw("Horizontal") == 1)
            {
                gfx.transform.localScale = new Vector3(1, -1, 1);
            }
        }
    }

    /// <summary>
    /// Comparing names first prevents Play from restarting a state from its first frame every
    /// Update.
    /// </summary>
    private void ChangeAnimation(string newAnimation)
    {
        if (newAnimation != currentAnimation)
        {
            animator.Play(newAnimation);
            currentAnimation = newAnimation;
        }
    }

    IEnumerator Transform()
    {
        // Clears any mirroring so the sprite is unflipped while the camera turns.
        gfx.transform.localScale = new Vector3(1, 1, 1);

        isTransforming = true;

        float timeElapsed = 0;
        if (controller.isRabbit)  //from rabbit to duck
        {
            while (timeElapsed < transitionTime)
            {
                // With transitionTime 1 and timeElapsed 0.25, the camera's z angle is -22.5 going
                // to duck; the reverse branch gives -67.5 at the same point.
                cam.transform.eulerAngles = new Vector3(0, 0, -90 * (timeElapsed / transitionTime));
                timeElapsed += Time.deltaTime;
                yield return null;
            }
            // The loop stops on the last frame before the full time is reached, so this snaps the
            // angle exactly to -90; with transitionTime 0 the loop is skipped and the camera jumps
            // straight here.
            cam.transform.eulerAngles = new Vector3(0, 0, -90);
        }
        else //from duck to rabbit
        {
            while (timeElapsed < transitionTime)
            {
                cam.transform.eulerAngles = new Vector3(0, 0, -90 * ((transitionTime - timeElapsed) / transitionTime));
                timeElapsed += Time.deltaTime;
                yield return null;
            }
            cam.transform.eulerAngles = new Vector3(0, 0, 0);
        }

        // ChangeGravity reads this flag, so the toggle must come before that call.
        controller.isRabbit = !controller.isRabbit;

        isTransforming = false;

        controller.movement.ChangeGravity();
    }
}
