using UnityEngine;

/// <summary>
/// A stat such as health or satiety: Value stays within 0..maxValue, maxValue follows the level,
/// and each tick the stat regenerates.
/// </summary>
public class StatAbility : PassiveAbility
{
	public float maxValue;

	[Header("Восстановление в секунду и прибавка за уровень (заменяются облаком)")]
	public float regeneration;
	public float perLevelRegenerationBonus;

	float currentValue;

	/// <summary>
	/// Clamped, so draining below zero gives exactly 0.
	/// </summary>
	public float Value
	{
		get
		{
			return currentValue;
		}
		set
		{
			currentValue = Mathf.Clamp(value, 0, maxValue);
		}
	}

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		// Cloud data is already applied here, so the stat starts full at its tuned maximum.
		UpdateLevel();
		UpdateToMaxValue();
	}

	public override void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
		base.ApplyCloudData(data);
		regeneration = data.regeneration;
		perLevelRegenerationBonus = data.perLevelRegenerationBonus;
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();
		maxValue = GetScaledAbilityFloatValue();
		// A lower maximum cuts the current value down to it.
		Value = currentValue;
	}

	public void UpdateToMaxValue()
	{
		Value = maxValue;
	}

	public override void Act()
	{
		base.Act();
		// Per second, scaled by the tick: regeneration 1 with 0.5 per level at level 2 and a 0.5 s
		// tick adds 1.
		Value += (regeneration + perLevelRegenerationBonus * level) * refreshTime;
	}
}
