using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts when its button is pressed. It needs at least one activator and no deactivator, and its
/// GameObject and button are shown only while it is active.
/// </summary>
public class ActiveAbility : Ability
{
	public Image button;
	public ButtonCoolDown buttonCoolDown;

	/// <summary>
	/// Nothing has activated it yet, so it starts off with its button hidden. The base is not called:
	/// its UpdateState would hide the GameObject, and SuperAttackAbility activates itself from its own
	/// Update.
	/// </summary>
	public override void AbilityAwake()
	{
		active = activators.Count > 0 && deactivators.Count == 0;
		if (button != null) button.gameObject.SetActive(active);
	}

	protected override void UpdateState()
	{
		base.UpdateState();
		active = active && activators.Count > 0;

		gameObject.SetActive(active);
		if (button != null) button.gameObject.SetActive(active);
	}

	/// <summary>
	/// The button's click handler. While the cool-down runs the press is refused.
	/// </summary>
	public void Press()
	{
		if (active && (buttonCoolDown == null || !buttonCoolDown.CoolingDown))
		{
			Act();
		}
	}
}
