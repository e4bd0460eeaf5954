using System.Collections;
using UnityEngine;

/// <summary>
/// Acts by itself: every refreshTime seconds of game time Act runs while the ability is active.
/// </summary>
public class PassiveAbility : Ability
{
	public override void AbilityStart()
	{
		base.AbilityStart();
		StartCoroutine(ActCoroutine());
	}

	IEnumerator ActCoroutine()
	{
		while (true)
		{
			// The first tick comes after one period, so every AbilityStart has run before any Act.
			yield return new WaitForSeconds(refreshTime);

			if (active) Act();
		}
	}
}
