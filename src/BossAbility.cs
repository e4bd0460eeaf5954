/// <summary>
/// Marks a boss: killing it pays the most and counts for the boss task.
/// </summary>
public class BossAbility : Ability
{
}
