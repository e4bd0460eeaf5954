using UnityEngine;

/// <summary>
/// Walks the animal each tick: moveDirection.z drives forward speed and moveDirection.x turning. The
/// joystick or the AI sets moveDirection.
/// </summary>
public class MoveAbility : PassiveAbility
{
	public Vector3 moveDirection;
	public float moveSpeed = 5f;
	public float speedMultiplyer = 1f;
	public float rotateSpeed = 90f;
	public bool rotateToGround = true;
	public LayerMask groundMask;
	public Vector3 totalVelocity;

	public override void Act()
	{
		base.Act();
		Move();
	}

	protected virtual void Move()
	{
		animal.transform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);

		if (rotateToGround)
		{
			RaycastHit hit;
			// The ray starts one unit above the animal and reaches one unit below it.
			if (Physics.Raycast(animal.transform.position + Vector3.up, Vector3.down, out hit, 2f, groundMask, QueryTriggerInteraction.Ignore))
			{
				// Forward is laid along the ground, so the heading stays and only the tilt follows
				// the slope.
				animal.transform.LookAt(animal.transform.position + Vector3.Cross(animal.transform.right, hit.normal), hit.normal);
			}
		}

		totalVelocity = animal.transform.forward * moveDirection.z * moveSpeed * speedMultiplyer;

		// The vertical speed is left to gravity.
		animal.rb.velocity = totalVelocity.XZ(animal.rb.velocity.y);
	}
}
