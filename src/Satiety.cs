/*
 * Hunger stat: each Act lowers Value by lowingSpeed × refreshTime and, while Value is exactly
 * zero, deals damageSpeed × refreshTime "starving" damage through Health.
 */
using UnityEngine;

public class Satiety : StatAbility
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
		// For example, with refreshTime 2, each Act drains 1.
		Value -= lowingSpeed * refreshTime;
		if (Value == 0) health.ApplyDamage(damageSpeed * refreshTime, false, "starving");
	}

	public override void UpdateAnalyticsParams(AnalyticsPack.EventsAnimal events)
	{
		base.UpdateAnalyticsParams(events);
		events.hungry_current = Value / maxValue;
		events.hunger = level / 10f;
	}
}
