/*
 * Turns the Drivetrain readings found on this object or a parent into gauge needle angles, and
 * fills the turn-signal material slots. Start records each needle's resting local rotation once.
 * Update then adds a z-angle for the current reading on top of that rest pose each frame.
 * ShowNeedles also disables the component, so hidden needles stop updating.
 */
using UnityEngine;

public class VehicleDashboard : MonoBehaviour
{
	public Transform TachNeedle;
	public Transform SpeedoNeedle;
	public Transform FuelNeedle;
	public float TachMaxRot;
	public float SpeedoMaxRot;
	public float FuelMaxRot;
	public float TachMax = 6000f;
	public float SpeedoMax = 120f;
	public int LeftTurnSignalSlot;
	public int RightTurnSignalSlot;
	
	private Drivetrain _drivetrain;
	private Vector3 _TachRot;
	private Vector3 _SpeedoRot;
	private Vector3 _FuelRot;
	
	/// <summary>
	/// A negative slot leaves that material as it is. The array is written back in one assignment,
	/// because changing only the returned array does not reach the renderer.
	/// </summary>
	public void Initialize(Material left, Material right)
	{
		Material[] mats = renderer.sharedMaterials;
		if(LeftTurnSignalSlot >= 0)
		{
			mats[LeftTurnSignalSlot] = left;
		}
		if(RightTurnSignalSlot >= 0)
		{
			mats[RightTurnSignalSlot] = right;
		}
		renderer.sharedMaterials = mats;
	}
	
	public void ShowNeedles(bool show)
	{
		if(TachNeedle != null)
		{
			TachNeedle.gameObject.SetActive(show);
		}
		if(SpeedoNeedle != null)
		{
			SpeedoNeedle.gameObject.SetActive(show);
		}
		if(FuelNeedle != null)
		{
			FuelNeedle.gameObject.SetActive(show);
		}
		enabled = show;
	}
	
	#region MonoBehaviour

	void Start ()
	{
		_drivetrain = GetComponentInParent<Drivetrain>();
		if(TachNeedle != null)
		{
			_TachRot = TachNeedle.localEulerAngles;
		}
		if(SpeedoNeedle != null)
		{
			_SpeedoRot = SpeedoNeedle.localEulerAngles;
		}
		if(FuelNeedle != null)
		{
			_FuelRot = FuelNeedle.localEulerAngles;
		}
	}

	void Update ()
	{
		if(TachNeedle != null)
		{
			Vector3 rot = _TachRot;
			// Lerp clamps its fraction to 0..1. For example, rpm 3000 with TachMax 6000 adds half
			// of TachMaxRot, and any reading above TachMax pins the needle at TachMaxRot.
			rot.z += Mathf.Lerp(0f, TachMaxRot, _drivetrain.rpm / TachMax);
			TachNeedle.localEulerAngles = rot;
		}
		if(SpeedoNeedle != null)
		{
			Vector3 rot = _SpeedoRot;
			rot.z += Mathf.Lerp(0f, SpeedoMaxRot, (_drivetrain.velo * 3.6f) / SpeedoMax);
			SpeedoNeedle.localEulerAngles = rot;
		}
		if(FuelNeedle != null && _drivetrain.fuelTanks.Length > 0)
		{
			Vector3 rot = _FuelRot;
			FuelTank tank = _drivetrain.fuelTanks[0];
			rot.z += Mathf.Lerp(0f, FuelMaxRot, tank.currentFuel / tank.tankCapacity);
			FuelNeedle.localEulerAngles = rot;
		}
	}
	#endregion
}
