/// <summary>
/// Moves like MoveAbility; WaterSurfAbility looks it up.
/// </summary>
public class FlyAbility : MoveAbility
{
}
