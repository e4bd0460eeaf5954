using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts when its button is pressed. It needs at least one activator and no deactivator, and its
/// button is shown only while it is active. Its GameObject is hidden only by a deactivator, so one
/// that lacks just an activator still runs its Update, where SuperAttackAbility activates itself.
/// </summary>
public class ActiveAbility : Ability
{
	public Image button;
	public ButtonCoolDown buttonCoolDown;

	protected override void UpdateState()
	{
		base.UpdateState();
		gameObject.SetActive(active);
		active = active && activators.Count > 0;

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
