using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's allies. Health removes a dead ally from the list and saves the count as
/// "alliesCount".
/// </summary>
public class GetAllysAbility : Ability
{
	public List<AllyAbility> allies = new List<AllyAbility>();
	public int alliesCount;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// The saved count wins; with none saved the inspector value stays.
		alliesCount = PlayerPrefs.GetInt("alliesCount", alliesCount);
	}
}
