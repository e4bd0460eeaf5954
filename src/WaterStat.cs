/*
 * Thirst stat matching Satiety: each Act drains lowingSpeed × refreshTime, and at exactly zero it
 * deals "thirst" damage through Health.
 */
using UnityEngine;

public class WaterStat : StatAbility
{
	public float lowingSpeed = 0.5f;
	public float damageSpeed = 0.3f;

	Health health;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
	}

	public override void Act()
	{
		base.Act();
		Value -= lowingSpeed * refreshTime;
		if (Value == 0) health.ApplyDamage(damageSpeed * refreshTime, false, "thirst");
	}
}
