using UnityEngine;

/// <summary>
/// Moves like MoveAbility but also vertically: moveDirection.y is the climb.
/// </summary>
public class FlyAbility : MoveAbility
{
	protected override void Move()
	{
		animal.transform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);

		totalVelocity = (animal.transform.forward * moveDirection.z + Vector3.up * moveDirection.y) * moveSpeed * speedMultiplyer;

		animal.rb.velocity = totalVelocity;
	}
}
