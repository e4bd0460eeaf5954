/// <summary>
/// Marks a predator: killing it pays more than a peaceful animal.
/// </summary>
public class AgressiveAbility : Ability
{
}
