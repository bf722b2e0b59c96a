/*
 * Carries cargo only as visuals and weight. Attaching hides the cargo object, copies its material
 * slot onto the truck's own LightCargo renderer, shows VisualCargo and makes the truck heavier.
 * Detaching restores the saved mass and the default material, and hides VisualCargo.
 */
using UnityEngine;

public class LightTruck : VehicleInputManager 
{
	public GameObject	VisualCargo;

	CargoBase	_myCargo;
	float		_mass = 1500;

	public override void AttachCargo(CargoBase cb){
		base.AttachCargo(cb);
		Debug.Log ("LightTruck...");
		cb.gameObject.SetActive(false);
		
		if (_myCargo == null) _myCargo = GetComponent<CargoBase>();
		LightCargo ls = _myCargo as LightCargo;
		if (ls != null && ls.CargoRenderer != null) {
			LightCargo lc = Cargo as LightCargo;
			if (lc != null && lc.CargoRenderer != null) {
				Material[] mats = ls.CargoRenderer.sharedMaterials;
				// The edited array is assigned back because changing the array returned by
				// sharedMaterials does not update the renderer.
				mats[ls.MaterialSlot] = lc.CargoRenderer.sharedMaterials[lc.MaterialSlot];
				ls.CargoRenderer.sharedMaterials = mats;
			}
		}
		
		if (VisualCargo != null) VisualCargo.SetActive(true);		// Activate the relevant visual cargo
		
		// Variate cargo weight in truck
		_mass = rigidbody.mass;
		Rigidbody rb = rigidbody;
		// Adds three quarters of the job weight, so a 4000 kg job on a 1500 kg truck gives 4500.
		// The mass from before the load is kept in _mass.
		if (cb.Job != null) rb.mass = rb.mass + cb.Job.Weight * 0.75f;
	}
	
	public override CargoBase DetachCargo(){
		// restore the empty truck weight
		rigidbody.mass = _mass;
		CargoBase cargo = base.DetachCargo();

		if (_myCargo == null) _myCargo = GetComponent<CargoBase>();
		LightCargo ls = _myCargo as LightCargo;
		if (ls != null && ls.CargoRenderer != null) {
			Material[] mats = ls.CargoRenderer.sharedMaterials;
			mats[ls.MaterialSlot] = ls.DefaultMaterial;
			ls.CargoRenderer.sharedMaterials = mats;			
		}

		if (VisualCargo != null) VisualCargo.SetActive(false);

		return cargo;
	}
	
	public override CargoBase Cargo
	{
		get {
			if (_myCargo == null) _myCargo = GetComponent<CargoBase>();
			// Each read copies the truck's CargoCenter onto the attached cargo.
			if (_cargo != null) _cargo.CargoCenter = _myCargo.CargoCenter;
			return base.Cargo;
		}
	}
}
