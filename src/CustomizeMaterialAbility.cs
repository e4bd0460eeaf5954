using UnityEngine;

/// <summary>
/// Skins as materials: SetCustom(index) puts materials[index] on every Renderer under this
/// ability's GameObject, so it sits on the model and works the same on a mannequin's copy.
/// </summary>
public class CustomizeMaterialAbility : CustomizeAbillity
{
	public Material[] materials;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		totalObjects = materials.Length;
	}

	public override void SetCustom(int index)
	{
		base.SetCustom(index);
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.sharedMaterial = materials[index];
		}
	}
}
