/// <summary>
/// Spent by SuperAttackAbility and WallMoveAbility; it comes back through regeneration.
/// </summary>
public class Endurance : StatAbility
{
}
