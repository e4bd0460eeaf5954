/*
 * Base component for creatures. On Awake it caches the animator, audio source and rigidbody from
 * its children, computes a size if none is set, and gathers every child Ability. Abilities can
 * take values from a cloud balance sheet, are indexed by type, and get AbilityAwake on all of them
 * before AbilityStart on any. GetAbility lookups fill the type dictionary lazily. Unity collision
 * and trigger messages are forwarded to the abilities listed in collisionCheckers. Update moves
 * mapMark to 12 units above the animal each frame.
 */
using System;
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using GameLogic;

public class Animal : MonoBehaviour
{
    public enum Side
    {
        Ally,
        Neutral,
        Enemie
    }

    [HideInInspector]
    public bool rewarded;

    [Header("Использовать данные из облака (лист по имени + Abilities)")]
    public bool useCloudData;
    public Side side;
    [HideInInspector]
    public bool currentPlayer;
    [HideInInspector]
    public List<Ability> abilities;
    public AudioSource audioSource;
    public float size = 0;

    protected Dictionary<Type, Ability> abilitiesDictionary;

    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public Animator animator;

    [HideInInspector]
    public Rigidbody rb;
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public List<Ability> collisionCheckers;
    public GameObject mapMark;

    protected virtual void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        audioSource = GetComponentInChildren<AudioSource>();
        rb = GetComponentInChildren<Rigidbody>();

        CalculateSize();
        InitializeAbilities();
    }

    /// <summary>
    /// Runs only when size is 0, so a value set in the inspector is kept. It sums the bounds
    /// diagonals of every child renderer and scales the total by the animator transform's local x
    /// scale: diagonals 2 and 3 with scale 0.5 give 2.5.
    /// </summary>
    protected virtual void CalculateSize()
    {
        if (size == 0)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                size += renderer.bounds.size.magnitude;
            }
            size *= animator.transform.localScale.x;
        }
    }

    protected virtual void InitializeAbilities()
    {
        // Created empty here, before any ability's AbilityAwake or AbilityStart runs.
        collisionCheckers = new List<Ability>();
        abilities = new List<Ability>(GetComponentsInChildren<Ability>());
        foreach (Ability ability in abilities)
        {
            // Each ability gets its back-reference before any of its setup methods are called.
            ability.animal = this;
        }

        // Cloud values are applied outside scene index 0, and before indexing and setup, so
        // abilities start with the sheet values.
        if (Application.loadedLevel != 0 && useCloudData)
        {
            LoadCloudData();
        }

        abilitiesDictionary = new Dictionary<Type, Ability>();

        foreach (Ability ability in abilities)
        {
            // When two abilities share a type, the first in hierarchy order is the one indexed.
            if (abilitiesDictionary.ContainsKey(ability.GetType()) == false)
            {
                abilitiesDictionary.Add(ability.GetType(), ability);
            }
        }

        // Two separate passes: every AbilityAwake finishes before any AbilityStart, so a Start can
        // rely on the other abilities being awake.
        foreach (Ability ability in abilities)
        {
            ability.AbilityAwake();
        }

        foreach (Ability ability in abilities)
        {
            ability.AbilityStart();
        }
    }

    /// <summary>
    /// Exact type matches come from the dictionary. Otherwise the first ability that casts to T,
    /// such as a subclass, is cached under typeof(T) and returned. A failed cast throws, is caught,
    /// and the loop moves on. The result is null when nothing matches.
    /// </summary>
    public T GetAbility<T>() where T : Ability
    {
        Ability ab;

        if (abilitiesDictionary.TryGetValue(typeof(T), out ab))
        {
            return ab as T;
        }

        foreach (Ability ability in abilities)
        {
            try
            {
                T typedAbility = (T)ability;
                if (typedAbility != null)
                {
                    abilitiesDictionary.Add(typeof(T), typedAbility);
                    return typedAbility;
                }
            }
            catch (Exception)
            {

            }
        }
        return null;
    }

    /// <summary>
    /// Falls back to the first ability whose type declares abilityType among its public nested
    /// types, and caches it under abilityType.
    /// </summary>
    public Ability GetAbility(Type abilityType)
    {
        Ability ab;
        if (abilitiesDictionary.TryGetValue(abilityType, out ab))
        {
            return ab;
        }
        foreach (Ability ability in abilities)
        {
            try
            {
                List<Type> nestedTypes = new List<Type>(ability.GetType().GetNestedTypes());
                if (nestedTypes.Contains(abilityType))
                {
                    abilitiesDictionary.Add(abilityType, ability);
                    return ability;
                }
            }
            catch (Exception)
            {

            }
        }
        return null;
    }

    /// <summary>
    /// Collects every ability that casts to T, in list order, without caching. The list is empty
    /// when none match.
    /// </summary>
    public List<T> GetAbilities<T>() where T : Ability
    {
        List<T> retAbilities = new List<T>();
        foreach (Ability ability in abilities)
        {
            try
            {
                T typedAbility = (T)ability;
                if (typedAbility != null)
                {
                    retAbilities.Add(typedAbility);
                }
            }
            catch (Exception)
            {

            }
        }
        return retAbilities;
    }

    protected virtual void Update()
    {
        if (mapMark != null)
        {
            mapMark.transform.position = transform.position + Vector3.up * 12;
            mapMark.transform.eulerAngles = transform.eulerAngles.Y();
        }
    }

    /// <summary>
    /// One sheet row; name is matched against an ability's GameObject name.
    /// </summary>
    [System.Serializable]
    public class CloudAbilitiesData
    {
        public string name;
        public float baseLevel;
        public float perLevelBonus;

        public float regeneration;
        public float perLevelRegenerationBonus;
    }

    /// <summary>
    /// Reads the sheet named after this object with " (Clone)" removed plus "Abilities": "Wolf
    /// (Clone)" reads "WolfAbilities". Each row goes to the first ability with an equal name, and
    /// unmatched rows are ignored. The method does nothing while balanceSheetId is null.
    /// </summary>
    protected virtual void LoadCloudData()
    {
        if (GameManager.balanceSheetId == null)
            return;
        CloudAbilitiesData[] readAbilities = GoogleSheet.ReadSheet<CloudAbilitiesData>(GameManager.balanceSheetId, (name.Replace(" (Clone)", string.Empty) + "Abilities"));
        if (readAbilities != null)
        {
            Debug.Log("Гружу абилки для " + name);
            foreach (CloudAbilitiesData cloudAbilityData in readAbilities)
            {
                Ability ab = abilities.Find(o => o.name.Equals(cloudAbilityData.name));
                if (ab != null)
                {
                    ab.ApplyCloudData(cloudAbilityData);
                }
            }
        }
        else
        {
            Debug.Log("Ошибка загрузки абилок из облака");
        }
    }

    /// <summary>
    /// The map marker is destroyed together with the animal.
    /// </summary>
    protected virtual void OnDestroy()
    {
        Destroy(mapMark);
    }

    protected virtual void OnCollisionEnter(Collision col)
    {
        // Entries that are null or destroyed are skipped; the same forwarding pattern serves every
        // collision and trigger message below.
        for (int i = 0; i < collisionCheckers.Count; i++)
        {
            if (collisionCheckers[i] != null)
            {
                collisionCheckers[i].AnimalOnCollisionEnter(col);
            }
        }
    }

    protected virtual void OnCollisionStay(Collision col)
    {
        for (int i = 0; i < collisionCheckers.Count; i++)
        {
            if (collisionCheckers[i] != null)
            {
                collisionCheckers[i].AnimalOnCollisionStay(col);
            }
        }
    }

    protected virtual void OnCollisionExit(Collision col)
    {
        for (int i = 0; i < collisionCheckers.Count; i++)
        {
            if (collisionCheckers[i] != null)
            {
                collisionCheckers[i].AnimalOnCollisionExit(col);
            }
        }
    }

    protected virtual void OnTriggerEnter(Collider col)
    {
        for (int i = 0; i < collisionCheckers.Count; i++)
        {
            if (collisionCheckers[i] != null)
            {
                collisionCheckers[i].AnimalOnTriggerEnter(col);
            }
        }
    }

    protected virtual void OnTriggerStay(Collider col)
    {
        for (int i = 0; i < collisionCheckers.Count; i++)
        {
            if (collisionCheckers[i] != null)
            {
                collisionCheckers[i].AnimalOnTriggerStay(col);
            }
        }
    }

    protected virtual void OnTriggerExit(Collider col)
    {
        for (int i = 0; i < collisionCheckers.Count; i++)
        {
            if (collisionCheckers[i] != null)
            {
                collisionCheckers[i].AnimalOnTriggerExit(col);
            }
        }
    }
}
