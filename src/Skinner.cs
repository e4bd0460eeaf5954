/*
 * Assigns materials to child renderers a few frames after the object is enabled: one material per
 * renderer in order, or, with paintCurrent set, every renderer gets the material whose index is
 * saved in PlayerPrefs.
 */
using UnityEngine;

public class Skinner : MonoBehaviour
{
    public bool paintCurrent;
    public Renderer[] renderers;
    public Material[] materials;
    int counter = 0;

    void OnEnable()
    {
        // Paint runs on the fifth Update after enabling, once five decrements reach zero.
        counter = 5;
    }

    void Paint()
    {
        renderers = GetComponentsInChildren<Renderer>();
        if (!paintCurrent)
        {
            int inc = 0;
            foreach (var r in renderers)
            {
                r.sharedMaterial = materials[inc];
                inc++;
            }
        }
        else
        {
            foreach (var r in renderers)
            {
                r.sharedMaterial = materials[PlayerPrefs.GetInt("Customizable_CustomizeMaterialAbility_selected", 0)];                
            }
        }
    }

    void Update()
    {
        if (counter > 0)
        {
            counter--;
            if (counter <= 0)
            {
                counter = 0;
                Paint();
            }
            
        }
    }
}
