using UnityEngine;

/// <summary>
/// The animal's ordinary attack. SuperAttackAbility works only while this is active and shows the
/// hit enemy's health through it.
/// </summary>
public class AttackAbility : Ability
{
	public Sprite enemyHealthSprite;

	/// <summary>
	/// Value is the enemy's health share, 0..1.
	/// </summary>
	public void ShowEnemyHealth(float value)
	{
		UIController.Instance.ShowProgress(enemyHealthSprite, value);
	}
}
