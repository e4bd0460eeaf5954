using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a trigger and keeps the objects inside it; itemCheckers are told about each object that
/// enters or leaves.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
    public List<GameObject> collidedObjects = new List<GameObject>();
    public List<Ability> itemCheckers = new List<Ability>();

    void OnTriggerEnter(Collider other)
    {
        collidedObjects.Add(other.gameObject);

        foreach (Ability checker in itemCheckers)
        {
            checker.CheckItem(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        collidedObjects.Remove(other.gameObject);

        foreach (Ability checker in itemCheckers)
        {
            checker.UncheckItem(other.gameObject);
        }
    }
}
