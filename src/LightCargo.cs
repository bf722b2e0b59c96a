using UnityEngine;

/// <summary>
/// A 'flag' to be transported. Reappears when reset.
/// </summary>
public class LightCargo : CargoBase 
{
	public int 			MaterialSlot;								// Slot in the material
	public Renderer 	CargoRenderer;								// Renderer with replacement material
	public Material		DefaultMaterial;							// by default		
    public GameObject   Effect;                                     // glowing effect

	/// <summary>
	/// Turn collider on or off
	/// </summary>
	public void ActivatePickup(bool activate)
	{
		// Disabling the collider makes the cargo impossible to pick up. The glow effect follows
		// the same state.
		collider.enabled = activate;
        Effect.SetActive(activate);
	}
	
	/// <summary>
	/// Reset flag material
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		if (CargoRenderer != null) {
			Material[] mats = CargoRenderer.sharedMaterials;
			// Writes into the shared materials, so every renderer that uses them changes too.
			// MaterialSlot must be within the array.
			mats[MaterialSlot] = DefaultMaterial;
			CargoRenderer.sharedMaterials = mats;	
		}
	}
}
