/*
 * Subscribes each ability of the Player on this object to the analytics parameter-update event,
 * choosing the Angry Animals or Animal event set by game mode, then removes this component so the
 * subscription happens once.
 */
using AnalyticsPack;
using UnityEngine;
using GameLogic;

public class AnalyticsParamsUpdater : MonoBehaviour
{
    void Start() 
    {
        // A copy on any object other than the current Player.Instance removes itself without
        // subscribing; a null Instance lets this object proceed.
        if ((Player.Instance != null) && (Player.Instance != GetComponent<Player>()))
        {
            Destroy(this);
            return;
        }
   
        foreach (Ability ability in GetComponent<Player>().abilities)
        {
            if (GameManager.Instance.IsAngryAnimal)
            {
                EventsAngryAnimals.UpdateAllParams += ability.UpdateAnalyticsParams;
            }
            else
            {
                EventsAnimal.UpdateAllParams += ability.UpdateAnalyticsParams;
            }
        }

        Debug.Log(gameObject.name + " подписался на обновление параметров аналитики. " + gameObject.transform.GetInstanceID(), transform);

        Destroy(this);
    }
}
