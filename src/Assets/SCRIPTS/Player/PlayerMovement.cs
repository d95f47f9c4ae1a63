/*
 * Moves the locally owned player from raw axis input and feeds that input to two animators.
 * FixedUpdate reads and normalizes the input, remembers the last nonzero direction and moves the
 * rigidbody. Update copies those same fields into the top and bottom animators, so the animation
 * reflects the input from the latest physics step.
 */
using Unity.Netcode;
using UnityEngine;
public class PlayerMovement : NetworkBehaviour
{
    private PlayerController playerController;

    private Vector2 moveInput;
    private Vector2 lastMoveDirection;

    private void Awake()
    {
        playerController = GetComponent<PlayerController>();
    }

    private void Update()
    {
        if (!IsOwner) return;
        UpdateAnimation();
    }

    void FixedUpdate()
    {
        if (!IsOwner) return;
        UpdateMovement();
    }

    private void UpdateMovement()
    {
        moveInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Normalizing keeps diagonal speed equal to straight speed: input (1, 1) becomes about
        // (0.707, 0.707).
        moveInput = moveInput.normalized;

        // The threshold keeps the last facing while no key is held, so the idle animation faces
        // the direction last moved.
        if (moveInput.sqrMagnitude > 0.01f)
        {
            lastMoveDirection = moveInput;
        }

        // Each step moves speed times the fixed step: with moveSpeed 6 and a 0.02 s step, the
        // player moves 0.12 units.
        playerController.rb.MovePosition(playerController.rb.position
            + moveInput * playerController.runtimeStats.moveSpeed * Time.fixedDeltaTime);
    }

    private void UpdateAnimation()
    {
        Animator topAnim = playerController.topPart;
        Animator bottomAnim = playerController.bottomPart;

        topAnim.SetFloat("Vertical", moveInput.y);
        bottomAnim.SetFloat("Vertical", moveInput.y);
        topAnim.SetFloat("Horizontal", moveInput.x);
        bottomAnim.SetFloat("Horizontal", moveInput.x);
        topAnim.SetFloat("Magnitude", moveInput.magnitude);
        bottomAnim.SetFloat("Magnitude", moveInput.magnitude);

        topAnim.SetFloat("LastVertical", lastMoveDirection.y);
        bottomAnim.SetFloat("LastVertical", lastMoveDirection.y);
        topAnim.SetFloat("LastHorizontal", lastMoveDirection.x);
        bottomAnim.SetFloat("LastHorizontal", lastMoveDirection.x);
    }
}
