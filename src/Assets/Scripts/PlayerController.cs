/*
 * Holds the rabbit-or-duck flag that the movement and graphics components both read, and caches
 * those two sibling components in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PlayerMovement))]
public class PlayerController : MonoBehaviour
{
    [HideInInspector] public bool isRabbit = true;

    //cahce
    public PlayerMovement movement { get; private set; }
    public PlayerGraphics graphics { get; private set; }

    void Awake()
    {
        movement = GetComponent<PlayerMovement>();
        graphics = GetComponent<PlayerGraphics>();
    }
}
