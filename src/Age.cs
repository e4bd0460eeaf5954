/*
 * Holds per-age settings as a Unity asset made from the editor's Create menu, with no logic of its
 * own.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Age", menuName = "Create new age", order = 1000)]
public class Age : ScriptableObject
{
    public List<string> abilitiesTypesToDeactivate;

    public Material uniqueOverrideSkin; 
    public float seaLevelY;
    public float scale = 1f;
    [Header("Множитель статов настраивается для каждого проекта отдельно! См. код")]
    public float statsMultiplier = 1f;
}
