/*
 * Moves a CharacterController from CnControls input each frame and holds the key tags that doors
 * check. Horizontal movement is a per-frame displacement rotated by the player's facing, while
 * velocity.y carries jump and gravity across frames.
 */
using UnityEngine;
using CnControls;
using System.Collections.Generic;
public class PersonalController : MonoBehaviour
{
    
	public float JumpForce;
    public float MovementSpeed;
	public float GravityValue;
    public float RotationScaler;
    private CharacterController player;
	private Camera playerCamera;
	private Vector3 velocity;
	private Vector3 rotationDelta;
	private bool jumpState;

	public void giveKey(int _tag)
	{
		tagsOpen.Add (_tag);
	}

	public bool hasKey(int _tag)
	{
		return tagsOpen.Contains (_tag);
	}

	HashSet<int> tagsOpen = new HashSet<int>();
	bool allowJump = true;

    void Start()
    {
		// Tag 0 is always held, so any door with _tag 0 opens for the player. The values below
		// override whatever is set in the inspector.
		giveKey (0);
        player = GetComponent<CharacterController>();
        JumpForce = 0.2F;
        MovementSpeed = 9;
		GravityValue = 0.5f;
    }
    
	public void Jump()
	{
		// Adds to velocity.y rather than setting it. The jump only applies while grounded, because
		// allowJump turns false after the first airborne Move.
		if (allowJump)
			velocity.y = velocity.y + JumpForce;
	}

	public void MoverAffect(Vector3 shift)
	{
		player.Move(shift);
	}

    // Update is called once per frame
    void Update()
    {

        // Already multiplied by deltaTime, so x and z are distances for this frame, not speeds.
        velocity.x = MovementSpeed * Time.deltaTime * CnInputManager.GetAxis("Horizontal");
        velocity.z = MovementSpeed * Time.deltaTime * CnInputManager.GetAxis("Vertical");
        rotationDelta.y = RotationScaler * Time.deltaTime * CnInputManager.GetAxis("Pitch");
        rotationDelta.z = RotationScaler * Time.deltaTime * CnInputManager.GetAxis("Yaw");
        jumpState = CnInputManager.GetButton("Jump");

		if (jumpState) {
            Jump();
		}

		transform.rotation *= Quaternion.Euler(0,rotationDelta.y,0);

		// velocity is in local space and is rotated by the player's facing before the move.
		player.Move(transform.rotation*velocity);
		if (!player.isGrounded) {
			// Gravity accumulates: at 60 fps, about 0.0083 is taken off velocity.y each frame.
			velocity.y -= GravityValue * Time.deltaTime;
			allowJump = false;
		} else {
			// A slight downward value keeps the next Move pressing into the ground, so isGrounded
			// stays true.
			velocity.y = -0.0001f;
			allowJump = true;
		}
    }
}
