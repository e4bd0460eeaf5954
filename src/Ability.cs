using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every ability: the Animal above it collects it, sets animal and runs AbilityAwake, then
/// AbilityStart. Activators and deactivators decide active.
/// </summary>
public class Ability : MonoBehaviour
{
	[HideInInspector]
	public Animal animal;
	public int level;
	public float refreshTime = 1f;
	public bool active = true;

	[Header("Значение на нулевом уровне и прибавка за уровень (заменяются облаком)")]
	public float baseLevel = 100f;
	public float perLevelBonus = 10f;

	protected HashSet<object> activators = new HashSet<object>();
	protected HashSet<object> deactivators = new HashSet<object>();

	public bool playerAbility
	{
		get
		{
			return animal.currentPlayer;
		}
	}

	public T GetAbility<T>() where T : Ability
	{
		return animal.GetAbility<T>();
	}

	/// <summary>
	/// Sets active from the deactivators, so an override of UpdateState sees the starting state too.
	/// </summary>
	public virtual void AbilityAwake()
	{
		UpdateState();
	}

	public virtual void AbilityStart()
	{
	}

	public virtual void Act()
	{
	}

	public virtual void UpdateLevel()
	{
	}

	public virtual void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
		baseLevel = data.baseLevel;
		perLevelBonus = data.perLevelBonus;
	}

	/// <summary>
	/// For example, base 100 with 10 per level at level 3 gives 130.
	/// </summary>
	public virtual float GetScaledAbilityFloatValue()
	{
		return baseLevel + perLevelBonus * level;
	}

	public void AddActivator(object activator)
	{
		activators.Add(activator);
		UpdateState();
	}

	public void RemoveActivator(object activator)
	{
		activators.Remove(activator);
		UpdateState();
	}

	public void AddDeactivator(object deactivator)
	{
		deactivators.Add(deactivator);
		UpdateState();
	}

	public void RemoveDeactivator(object deactivator)
	{
		deactivators.Remove(deactivator);
		UpdateState();
	}

	/// <summary>
	/// Any single deactivator switches the ability off; it is on again once all of them are removed.
	/// </summary>
	protected virtual void UpdateState()
	{
		active = deactivators.Count == 0;
	}

	protected virtual void Update()
	{
	}

	protected virtual void FixedUpdate()
	{
	}

	void OnDestroy()
	{
		// AnalyticsParamsUpdater adds these handlers to static events, so they go with the ability.
		AnalyticsPack.EventsAnimal.UpdateAllParams -= UpdateAnalyticsParams;
		AnalyticsPack.EventsAngryAnimals.UpdateAllParams -= UpdateAnalyticsParams;
	}

	public virtual void UpdateAnalyticsParams(AnalyticsPack.EventsAnimal events)
	{
	}

	public virtual void UpdateAnalyticsParams(AnalyticsPack.EventsAngryAnimals events)
	{
	}

	public virtual void AnimalOnCollisionEnter(Collision col)
	{
	}

	public virtual void AnimalOnCollisionStay(Collision col)
	{
	}

	public virtual void AnimalOnCollisionExit(Collision col)
	{
	}

	public virtual void AnimalOnTriggerEnter(Collider col)
	{
	}

	public virtual void AnimalOnTriggerStay(Collider col)
	{
	}

	public virtual void AnimalOnTriggerExit(Collider col)
	{
	}

	/// <summary>
	/// Asked by PlayerTriggerCollider when an object enters its trigger; true when the ability takes
	/// the object.
	/// </summary>
	public virtual bool CheckItem(GameObject item)
	{
		return false;
	}

	public virtual void UncheckItem(GameObject item)
	{
	}
}
