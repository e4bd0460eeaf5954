/// <summary>
/// A child of the player: parent is the player's ability that counts the children.
/// </summary>
public class ChildAbility : Ability
{
	public GetChildsAbility parent;

	public override void AbilityStart()
	{
		base.AbilityStart();
		if (parent == null)
		{
			parent = Player.Instance.GetAbility<GetChildsAbility>();
		}
	}
}
