using UnityEngine;

/// <summary>
/// The player's children count. Health lowers it when a child dies and saves it as "childsCount".
/// </summary>
public class GetChildsAbility : Ability
{
	public int childsCount;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// The saved count wins; with none saved the inspector value stays.
		childsCount = PlayerPrefs.GetInt("childsCount", childsCount);
	}
}
