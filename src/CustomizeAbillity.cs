/// <summary>
/// Chooses one of totalObjects looks for the animal. SkinsShop saves selected per ability type.
/// </summary>
public class CustomizeAbillity : Ability
{
	public int selected;
	public int totalObjects;

	public virtual void SetCustom(int index)
	{
		selected = index;
	}

	/// <summary>
	/// Re-applies selected, e.g. to undo a preview; the argument is not read.
	/// </summary>
	public void SetCustom(bool value)
	{
		SetCustom(selected);
	}
}
