/*
 * Tracks an animal's health and drives what happens when it is hit, dies or comes back.
 * ApplyDamage lowers Value, raises Damaged, flashes the screen for the player and calls Die once
 * Value reaches zero or below. Die raises Death, plays the death animation, deactivates every
 * ability and pins the body in place. For the player this ends the game; other animals are
 * destroyed later and removed from the saved ally and child counts. Resurrect reverses the death
 * state and restores full health.
 */
using UnityEngine;
using GameLogic;

public class Health : StatAbility
{
	/// <summary>
	/// Raised by Die with the damage source, before animation and deactivation, so handlers still
	/// see the live state.
	/// </summary>
	public event System.Action<string, Health> Death;
	public event System.Action<string, Health> Damaged;
	public AudioClip attackedSound, deathSound;

	/// <summary>
	/// Handle of the running fade, kept so a new hit can restart it.
	/// </summary>
	Coroutine damageFadeCoroutine;
	/// <summary>
	/// Cached in AbilityStart; it may be null, which ApplyDamage checks before picking an ally.
	/// </summary>
	GetAllysAbility getAllysAbility;

	public override void AbilityStart()
    {
        base.AbilityStart();
		getAllysAbility = GetAbility<GetAllysAbility>();
	}

	public void Resurrect()
    {
		animal.animator.SetBool("dead", false);
		animal.animator.SetTrigger("die");

        // Removes the deactivator that Die added to each ability.
        foreach (Ability abilityChecked in animal.abilities)
        {
            abilityChecked.RemoveDeactivator(this);
        }

        Rigidbody rb = animal.GetComponent<Rigidbody>();

        // Replaces all constraints, which drops the X/Z position freeze that Die added.
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        UIController.Instance.damageFader.color = new Color(1, 1, 1, 0);
        Value = maxValue;
	}

    public bool ApplyDamage(float damage, bool isAttack, string source, bool playSound = true)
	{
		// An animal already at zero gets no event, no flash and no second Die.
		if (Value == 0) return false;
		// An inactive Health takes no damage, but Damaged still fires and the player's fade still
		// plays.
		if (active) Value -= damage;

		if (Damaged != null) Damaged(source, this);

		if (playerAbility && getAllysAbility != null)
        {
			// On 10% of attacks on the player, one random ally takes 9999 damage from the same
			// source.
			if (isAttack && Random.value < 0.1f)
            {
                AllyAbility crazyAlly = getAllysAbility.allies.RandomItem();
                if (crazyAlly) crazyAlly.GetAbility<Health>().ApplyDamage(9999, true, source);
            }
        }

		if (playerAbility)
        {
			// Stops the previous fade first so two coroutines never write the fader colour at
			// once.
			if (damageFadeCoroutine != null) StopCoroutine(damageFadeCoroutine);

			damageFadeCoroutine = StartCoroutine(DamageFadeCoroutine());
		}

        // Returns true only on the killing hit; callers use it to grant kill rewards.
        if (Value <= 0)
        {
			Die(source);
			return true;
        }
		else if (playSound && isAttack && animal.audioSource != null && attackedSound != null)
        {
			animal.audioSource.PlayOneShot(attackedSound);
        }
		return false;
	}

	public void Regen(float regen)
    {
		Value += regen;
	}

	void Die(string source)
	{
		if (Death != null) Death(source, this);

		animal.animator.SetBool("dead", true);
		animal.animator.SetTrigger("die");

        foreach (Ability abilityChecked in animal.abilities)
        {
            abilityChecked.AddDeactivator(this);
        }

		if (animal is Bot) (animal as Bot).HideMark();

		Rigidbody rb = animal.GetComponent<Rigidbody>();

		// ORs in the position freeze to keep existing constraints, so the body can only fall.
		rb.constraints = rb.constraints | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		rb.useGravity = true;

        if (playerAbility)
        {
            GameManager.Instance.Lose();
        }
        else
        {
            Destroy(animal.gameObject, 120);

            var allyAbility = GetAbility<AllyAbility>();

            if (allyAbility != null)
            {
                var childAbility = GetAbility<ChildAbility>();

                if (childAbility != null)
                {
                    // The lowered child count is also saved to PlayerPrefs.
                    childAbility.parent.childsCount--;

                    PlayerPrefs.SetInt("childsCount", childAbility.parent.childsCount);
                }

                if (allyAbility.isAlly)
                {
                    var allysAbility = Player.Instance.GetAbility<GetAllysAbility>();

                    allysAbility.allies.Remove(allyAbility);
                    allysAbility.alliesCount--;

                    PlayerPrefs.SetInt("alliesCount", allysAbility.alliesCount);
                }
            }
        }
	}

	System.Collections.IEnumerator DamageFadeCoroutine()
	{
		float comeBackTime = 0.3f;
		// t is the end time. Alpha falls from 1 to 0 over 0.3 s; for example, 0.15 s in gives 1 -
		// 0.5 = 0.5.
		float t = Time.time + comeBackTime;
		Color fadeColor = Color.white;
		fadeColor.a = 1;

		while (t > Time.time && fadeColor.a > 0)
		{
			float progress = (Time.time - (t - comeBackTime)) / comeBackTime;

			fadeColor.a = 1 - progress;
			UIController.Instance.damageFader.color = fadeColor;

			yield return null;
		}

		// Forces full transparency, since the last frame of the loop may leave a small alpha.
		fadeColor.a = 0;
		UIController.Instance.damageFader.color = fadeColor;
	}

	public override void UpdateAnalyticsParams(AnalyticsPack.EventsAnimal events)
	{
		base.UpdateAnalyticsParams(events);

		events.health_current = Value / maxValue;
		// Level is scaled by 10; level 5 reports 0.5.
		events.health = level / 10f;
	}

	public override void UpdateAnalyticsParams(AnalyticsPack.EventsAngryAnimals events)
	{
		base.UpdateAnalyticsParams(events);

		events.health_current = Value / maxValue;
		events.health = level / 10f;
	}
}
