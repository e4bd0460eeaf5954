/// <summary>
/// An animal that can follow the player; isAlly is set while it is one of the player's allies.
/// </summary>
public class AllyAbility : Ability
{
	public bool isAlly;
}
