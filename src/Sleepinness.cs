/// <summary>
/// Drains like Satiety; on reaching zero the animal falls asleep through SleepAbility.ForcedSleep.
/// </summary>
public class Sleepinness : StatAbility
{
	public float lowingSpeed = 0.5f;

	SleepAbility sleepAbility;
	bool sleepForced;

	public override void AbilityStart()
	{
		base.AbilityStart();
		sleepAbility = GetAbility<SleepAbility>();
	}

	public override void Act()
	{
		base.Act();
		Value -= lowingSpeed * refreshTime;

		// Sleep is forced once per reaching zero; the flag clears when the stat has grown again.
		if (Value == 0)
		{
			if (!sleepForced && sleepAbility != null)
			{
				sleepForced = true;
				sleepAbility.ForcedSleep();
			}
		}
		else
		{
			sleepForced = false;
		}
	}

	public void Regen(float regen)
	{
		Value += regen;
	}
}
