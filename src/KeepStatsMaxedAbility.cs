/// <summary>
/// Each tick fills every stat of the animal to its maximum. SleepAbility leaves it running.
/// </summary>
public class KeepStatsMaxedAbility : PassiveAbility
{
	public override void Act()
	{
		base.Act();
		foreach (StatAbility stat in animal.GetAbilities<StatAbility>())
		{
			stat.UpdateToMaxValue();
		}
	}
}
