/*
 * Puts the animal to sleep, either by the button while it touches a Home-tagged object or by
 * ForcedSleep. The sleep coroutine deactivates the other active abilities except
 * KeepStatsMaxedAbility, fades to black and pauses time for six real seconds. It then restores
 * everything, regenerates sleepiness and fully heals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SleepAbility : ActiveAbility
{
    public Sprite sleepSprite;
    public PlayerTriggerCollider triggerCollider;
    public float sleepTime = 5f;
    public float forcedSleepRegen = 30f;

    Sleepinness sleepiness;
    Health health;
    GameObject home;
    List<Ability> disabledAbilities;

    public override void AbilityStart()
    {
        base.AbilityStart();
        health = GetAbility<Health>();
        sleepiness = GetAbility<Sleepinness>();
        triggerCollider.itemCheckers.Add(this);
        gameObject.SetActive(false);
    }

    public override void Act()
    {
        base.Act();
        // A button sleep regenerates 10000 sleepiness, against forcedSleepRegen for a forced one.
        StartCoroutine(SleepCoroutine(10000));
    }

    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("Home"))
        {
            // Stored so that UncheckItem removes the same activator object.
            home = item;
            AddActivator(home);
            return true;
        }
        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("Home"))
        {
            RemoveActivator(home);
        }
    }

    public void ForcedSleep()
    {
        // This activator is removed at the end of SleepCoroutine.
        AddActivator(this);
        StartCoroutine(SleepCoroutine(forcedSleepRegen));
    }

    IEnumerator SleepCoroutine(float sleepinnessRegen)
    {
        button.gameObject.SetActive(false);
        disabledAbilities = new List<Ability>();
        foreach (Ability ability in animal.abilities)
        {
            // Only abilities that are active now are recorded, so waking up re-enables just those.
            if (ability != this && !(ability is KeepStatsMaxedAbility) && ability.gameObject.activeSelf)
            {
                disabledAbilities.Add(ability);
                ability.AddDeactivator(this);
            }
        }
        UIController.Instance.FadeTo(Color.black, 1);

        // WaitForSeconds runs on scaled time, so it must come before timeScale is set to 0.
        yield return new WaitForSeconds(1.5f);

        Time.timeScale = 0;

        UIController.Instance.ShowProgressBar(sleepSprite, 0, 1, sleepTime);

        float startTime = Time.realtimeSinceStartup;

        // realtimeSinceStartup keeps running while timeScale is 0; the wait is a fixed 6 s, not
        // sleepTime.
        while (startTime + 6 > Time.realtimeSinceStartup)
        {
            yield return null;
        }

        Time.timeScale = 1;
        UIController.Instance.FadeTo(Color.clear, 1);
        foreach (Ability disabledAbility in disabledAbilities)
        {
            disabledAbility.RemoveDeactivator(this);
        }

        sleepiness.Regen(sleepinnessRegen);
        // Sets full health directly and does not go through Regen.
        health.Value = health.maxValue;

        RemoveActivator(this);
    }
}
