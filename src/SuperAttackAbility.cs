/*
 * Special attack that can be used only while AttackAbility is active. Act spends endurance, starts
 * a 10 s cooldown and hits every animal of another side in the trigger collider with damage scaled
 * by level. When a player's hit kills an enemy, money and mission progress are granted once per
 * enemy.
 */
using UnityEngine;
using GameLogic;

public class SuperAttackAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	public float enduranceCost = 25;

	AttackAbility attackAbility;
	Endurance endurance;
	/// <summary>
	/// Set from cloud data in ApplyCloudData and not from the inspector.
	/// </summary>
	float baseDamage;
	float damageForLevel;

	public override void AbilityStart()
	{
		base.AbilityStart();
		attackAbility = GetAbility<AttackAbility>();
		endurance = GetAbility<Endurance>();
	}

	public override void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
		baseDamage = data.baseLevel;
		damageForLevel = data.perLevelBonus;
	}

    public override float GetScaledAbilityFloatValue()
    {
		// For example, base 20 and 5 per level at level 3 give 35.
		return baseDamage + damageForLevel * level;
    }

    protected override void Update()
	{
		base.Update();

		// Runs every frame, so availability follows the attack ability at once.
		if (attackAbility.active) AddActivator(this); else RemoveActivator(this);
	}

	public override void Act()
	{
		base.Act();

        // With too little endurance, Act does nothing beyond base.Act and starts no cooldown.
        if (endurance.Value >= enduranceCost)
        {
            endurance.Value -= enduranceCost;
            buttonCoolDown.SetTimer(10);

			animal.animator.SetTrigger("specialAttack");

            foreach (GameObject obj in triggerCollider.collidedObjects)
            {
				// Skips objects destroyed while they were in the collider.
				if (obj == null) continue;

                Animal enemy = obj.GetComponent<Animal>();

				if (enemy != null && enemy.side != animal.side)
                {
					var health = enemy.GetAbility<Health>();

					if (health != null)
                    {
						// rewarded blocks a second payout if the enemy is hit again after its
						// killing hit.
						if (health.ApplyDamage(GetScaledAbilityFloatValue(), true, "super attack from " + animal.name) && playerAbility && !enemy.rewarded)
                        {
                            enemy.rewarded = true;
                            AnalyticsPack.Analytics.Instance.events.animal.Action(AnalyticsPack.EventsAnimal.KillReason.Superattack);

                            // Animals without AgressiveAbility pay 25; bosses pay 100 and count as
                            // both predator and boss kills; other predators pay 50.
                            if (enemy.GetAbility<AgressiveAbility>() == null)
                            {
                                GameManager.Instance.AddMoney(25);
                                Mission.Progress(TaskType.KillPeacefulAnimal);
                            }
                            else if (enemy.GetAbility<BossAbility>() != null)
                            {
                                GameManager.Instance.AddMoney(100);
                                Mission.Progress(TaskType.KillPredator);
                                Mission.Progress(TaskType.KillBoss);
                            }
                            else
                            {
                                GameManager.Instance.AddMoney(50);
                                Mission.Progress(TaskType.KillPredator);
                            }
						}
						// Shown for every enemy hit, including one just killed (0).
						if (playerAbility) attackAbility.ShowEnemyHealth(health.Value / health.maxValue);
					}
				}
			}
		}
	}
}
