/*
 * Feeds PlayerInput values to the CarController base and handles camera modes, lights, signals,
 * horn, cruise control, cargo coupling, appearance and fuel and distance tracking. Awake caches
 * the transform and the main camera script, Initialize wires the input callbacks and applies
 * VehicleProperties, and Start picks the fuel tank. PerformGearboxAction stores gear requests in
 * _gear, and GetInput consumes each one once; GetInput also replaces throttle while cruising.
 * FixedUpdate computes the cruise throttle and adds up the distance travelled. SetCamera reassigns
 * MainCamera to whichever camera script it enables.
 */
using UnityEngine;

using System.Collections.Generic;

public class VehicleInputManager : CarController 
{
	protected PlayerInput _input;
	protected Transform _transf;
	protected MonoBehaviour MainCamera;
	/// <summary>
	/// Last position sampled by FixedUpdate. Distance is the sum of the changes in position between
	/// steps, so resetting this after a teleport keeps the jump from being counted.
	/// </summary>
	protected Vector3 _prevPos;
	protected CTSGameManager _gm;
	protected TrafficWaypoint _currentWaypoint;
	protected IWManager _iw;
	protected UISlider _fuelui;
	protected AccessoryProperties[] _accessories;
	protected float _travelDistance;
	protected FuelTank _fuelTank;
	protected CargoBase _cargo;
	/// <summary>
	/// Pending gear request, with -1 meaning none. PerformGearboxAction sets it, and GetInput
	/// clears it after reading it.
	/// </summary>
	protected int _gear = -1;
	protected int _cam;
	
	/// <summary>
	/// Flare taken from the first active headlamp when the top camera hides flares; later SetCamera
	/// calls put it back on the active lamps.
	/// </summary>
	private Flare _flare;
	/// <summary>
	/// Cruise target speed, with 0 meaning off. Any positive value makes GetInput override the
	/// throttle.
	/// </summary>
	private float _cruiseVelo;
	private CallbackArg _cruiseStatusCallback;
	/// <summary>
	/// Throttle computed in FixedUpdate, used in place of the player's throttle while cruising.
	/// </summary>
	private float _cruiseThrottle;
	
	public GameObject[] Headlamps;
	public Renderer[] ShadowCasters;
	public Transform[] DrivingCameras;
	public GameObject[] InteriorObjects;
	public GameObject[] ExteriorObjects;
	public VehicleDashboard Dashboard;
	public AudioSource HornAudio;
	public ParticleSystem[] Exhausts;
	public GameObject AccessoryRoot;
	
	#region Public
	/// <summary>
	/// Adds f as given, without limiting it to tankCapacity. Does nothing when Start found no fuel
	/// tank.
	/// </summary>
	public void AddFuel(float f)
	{
		if(_fuelTank != null)
		{
			_fuelTank.currentFuel += f;
		}
	}
	
	/// <summary>
	/// Sets drivetrain.totalMass to this rigidbody's mass plus the cargo's. The cargo's Axles
	/// wheels are appended after this vehicle's wheels; for example, 6 own wheels plus 4 cargo
	/// wheels gives a 10-entry allWheels. DetachCargo reverses this using this object's own Axles.
	/// </summary>
	public virtual void AttachCargo(CargoBase cb)
	{
		_cargo = cb;
		// When the shared center from Sheet_913_manager is set, it replaces the cargo's own
		// CargoCenter.
		if (Sheet_913_manager._instance.cen != null)
		{
		    _cargo.CargoCenter = Sheet_913_manager._instance.cen;
		}
		if(_cargo.rigidbody != null)
		{
			drivetrain.totalMass = rigidbody.mass + _cargo.rigidbody.mass;
			Axles ax = _cargo.GetComponent<Axles>();
			if(ax != null)
			{
				Wheel[] newWheels = allWheels;
				Wheel[] additional = ax.allWheels;
				Wheel[] mergedWheels = new Wheel[newWheels.Length + additional.Length];
				newWheels.CopyTo(mergedWheels, 0);
				additional.CopyTo(mergedWheels, newWheels.Length);
				allWheels = mergedWheels;
			}
		}
	}
	
	/// <summary>
	/// Cycles through DrivingCameras and wraps around; with 3 cameras, index 2 goes to 0. With one
	/// camera or none, it returns 0 and leaves the camera as it is.
	/// </summary>
	public virtual int ChangeCamera()
	{
		if(DrivingCameras.Length <= 1)
		{
			return 0;
		}
		else
		{
			_cam++;
			_cam %= DrivingCameras.Length;
			SetCamera(_cam);
			return _cam;
		}
	}
	
	/// <summary>
	/// Toggles each lamp on its own and reports only the first lamp's new state, or false when
	/// there are no lamps.
	/// </summary>
	public bool ChangeHeadlights()
	{
		foreach(GameObject go in Headlamps)
		{
			go.SetActive(!go.activeSelf);
		}
		return (Headlamps.Length > 0 && Headlamps[0].activeSelf);
	}
	
	/// <summary>
	/// Restores the mass and the wheel list only when the cargo has a rigidbody, the same condition
	/// AttachCargo uses.
	/// </summary>
	public virtual CargoBase DetachCargo()
	{
		CargoBase cb = _cargo;
		_cargo = null;
		if(cb.rigidbody != null)
		{			
			drivetrain.totalMass = rigidbody.mass;
			Axles ax = GetComponent<Axles>();
			if(ax != null)
			{
				allWheels = ax.allWheels;
			}
		}
		return cb;
	}
	
	public virtual int GetActiveCamera()
	{
		return _cam;
	}
	
	public float GetFuelConsumed()
	{
		if(_fuelTank != null)
		{
			return _fuelTank.FuelConsumed;
		}
		return 0f;
	}
	
	public float GetFuelLevel()
	{
		if(_fuelTank != null)
		{
			return _fuelTank.currentFuel;
		}
		return 0f;
	}
	
	public virtual int GetMaxCameras()
	{
		return DrivingCameras.Length;
	}
	
	/// <summary>
	/// Needs Awake to have set _transf and MainCamera first. A gearbox of 0 keeps auto reverse; 1
	/// turns auto reverse off; 2 or more also enables the shifter and turns off automatic shifting.
	/// </summary>
	public virtual void Initialize(VehicleProperties vp, PlayerInput input, int Cam, int gearbox)
	{
		// Connect steering wheel to ourselves.
		_input = input;
		SteeringWheel sw = GetComponentInChildren<SteeringWheel>();
		if(sw != null)
		{
			sw.carController = this;
		}
		TurnSignals ts = GetComponent<TurnSignals>();
		if(ts != null)
		{
			ts.SetSignalsCallback(OnTurnSignals);
		}
		CameraFreeView cameraScript = MainCamera.GetComponent<CameraFreeView>();
		if(cameraScript != null)
		{
			cameraScript.Controller = this;
		}
		// A camera index past the end of DrivingCameras falls back to the first camera.
		if(Cam >= DrivingCameras.Length)
		{
			Cam = 0;
		}
		_cam = SetCamera(Cam);
		// This local drivetrain, found with GetComponent, is the one configured by the gearbox
		// settings below.
		Drivetrain drivetrain = GetComponent<Drivetrain>();
		// Override drivetrain parameters from vehicle properties.
		SetProperties(vp);
		if(gearbox > 0)
		{
			drivetrain.autoReverse = false;
		}
		if(gearbox > 1)
		{
			drivetrain.shifter = true;
		}
		if(gearbox > 1)
		{
			drivetrain.automatic = false;
		}
		// Starts in first forward gear and gives the input the gearbox mode and current gear, so
		// its gear state matches the drivetrain.
		drivetrain.gear = drivetrain.first;
		_input.SetGearbox(gearbox, drivetrain);
		_input.SetGear(drivetrain.gear);
		// Installs the gearbox handler only when none is set, so a handler that is already there
		// is kept.
		if(input.GearboxAction == null)
		{
			input.GearboxAction = PerformGearboxAction;
		}
		_input.BindCallbacks(PerformDirLeftAction,
		                     PerformDirRightAction,
		                     PerformHornAction);
		
		// Listen for reached route targets and start moving
		_iw = IWManager.Instance;
		// += adds this handler alongside existing listeners instead of replacing them.
		_iw.OnTargetReached += OnIWTargetReached;
		// Gives the rigidbody a starting forward velocity of magnitude 1 along the vehicle's
		// facing.
		rigidbody.velocity = _transf.forward * 1f;
	}
	
	public virtual bool IsFirstPersonCamera()
	{
		return (DrivingCameras[_cam].tag == "ShowMirrors");
	}
	
	/// <summary>
	/// The argument is an object array holding destination, route data, reached index and target
	/// count; only the two integers are used. For example, reaching index 1 of 3 sets target 2,
	/// while reaching index 2 of 3 clears the route.
	/// </summary>
	private void OnIWTargetReached(object arg)
	{
		object[] values = arg as object[];
		IWDestination target = values[0] as IWDestination;
		IWManager.IWRouteData data = values[1] as IWManager.IWRouteData;
		int targetIdx = (int)values[2];
		int targetCount = (int)values[3];
		
		Debug.Log("OnIWTargetReached: " + targetIdx + ", " + targetCount);
		if((targetIdx + 1) < targetCount)
		{
			_iw.SetRouteTarget(targetIdx + 1);
		}
		else
		{
			_iw.ClearRoute();
		}	
	}

	public void ResetDistancePosition()
	{
		_prevPos = _transf.position;
	}
	
	public void ResetFuelConsumed()
	{
		if(_fuelTank != null)
		{
			_fuelTank.FuelConsumed = 0f;
		}
	}
	
	/// <summary>
	/// accessories is indexed by each accessory's Type cast to int and holds the chosen ID for that
	/// type. Each accessory whose ID matches is shown and the rest are hidden. An equipped engine
	/// accessory's child particle systems, inactive ones included, replace Exhausts.
	/// </summary>
	public void SetAccessories(int[] accessories)
	{
		foreach(AccessoryProperties ap in Accessories)
		{
			bool equip = (accessories[(int)ap.Type] == ap.ID);
			ap.Show(equip);
			if(ap.Type == AccessoryProperties.AccessoryType.engine)
			{
				if(equip)
				{
					ParticleSystem[] sys = ap.gameObject.GetComponentsInChildren<ParticleSystem>(true);
					Exhausts = new ParticleSystem[sys.Length];
					for(int i=0; i<sys.Length; i++)
					{
						Exhausts[i] = sys[i];
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets which camera to use.
	/// </summary>
	/// <returns>
	/// The camera.
	/// </returns>
	public int SetCamera(int Cam)
	{
		// All three camera scripts are read from MainCamera's GameObject, so they have to share
		// that object. A FirstPersonCamera tag takes priority over FollowCamera.
		CameraSmoothFollow c = MainCamera.GetComponent<CameraSmoothFollow>();
		CameraFreeView cf = MainCamera.GetComponent<CameraFreeView>();
		CameraTopFollow ctf = MainCamera.GetComponent<CameraTopFollow>();
		Transform fp = DrivingCameras[Cam];
		bool firstPersonObjects = fp.tag == "FirstPersonObjects";
		bool firstPersonCamera = fp.tag == "FirstPersonCamera";
		bool followCamera = !firstPersonCamera && fp.tag == "FollowCamera";
		// Interior objects show for both first-person tags. A FirstPersonObjects camera is
		// therefore a fixed custom view with the cabin visible.
		ActivateFirstPersonObjects(firstPersonCamera || firstPersonObjects);
		// Puts back on active lamps any flare that an earlier top-camera switch removed.
		foreach(GameObject go in Headlamps)
		{
			if(go.activeSelf && _flare != null)
			{
				go.light.flare = _flare;					
			}
		}		
		if(firstPersonCamera)
		{
			// The free-view camera is parented to the vehicle and targets the driving-camera point
			// itself.
			MainCamera = cf;
			MainCamera.transform.parent = _transf;
			cf.Target = fp;
			cf.enabled = true;
			c.enabled = false;
			ctf.enabled = false;
			return Cam;
		}
		else if(followCamera)
		{
			c.enabled = true;
			cf.enabled = false;
			ctf.enabled = false;
			MainCamera = c;
			// The follow camera is unparented, and its distance and height come from the absolute
			// local z and y of the camera point. For example, a point at (0, 2, -6) gives Distance
			// 6 and Height 2. TargetHeightRatio is 0.5 when there is no CameraSettings.
			MainCamera.transform.parent = null;
			CameraSettings cs = DrivingCameras[Cam].GetComponent<CameraSettings>();
			c.Target = _transf;
			c.Distance = Mathf.Abs(DrivingCameras[Cam].localPosition.z);
			c.Height = Mathf.Abs(DrivingCameras[Cam].localPosition.y);
			if(cs != null)
			{
				c.TargetHeightRatio = cs.HeightRatio;
			}
			else
			{
				c.TargetHeightRatio = 0.5f;
			}
			c.Reset();			
			return Cam;
		}
		else
		{
			// Custom camera (whether in the DrivingCamera array or otherwise)
			cf.enabled = false;
			c.enabled = false;
			// Other tags snap the current MainCamera script's object to the camera point and
			// parent it to the vehicle.
			MainCamera.transform.position = DrivingCameras[Cam].position;
			MainCamera.transform.rotation = DrivingCameras[Cam].rotation;
			MainCamera.transform.parent = _transf;
			// The top camera removes flares from active headlamps and keeps the first one in
			// _flare so later switches can restore it.
			if(DrivingCameras[Cam].tag == "TopCamera")
			{
				ctf.enabled = true;
				foreach(GameObject go in Headlamps)
				{
					if(go.activeSelf)
					{
						if(_flare == null)
						{
							_flare = go.light.flare;
						}
						go.light.flare = null;
					}
				}
				ctf.Reset();
				MainCamera = ctf;
				return Cam;
			}
			else
			{
				ctf.enabled = false;
				return Cam;
			}
		}
	}
	
	/// <summary>
	/// Acts as a toggle. When off, it engages only above velocity 5, takes the current speed as the
	/// target and reports true. When on, it clears the target and the throttle and reports false. A
	/// request at 5 or below is ignored, and the callback is neither stored nor called.
	/// </summary>
	public void SetCruiseControl(CallbackArg stateCallback)
	{
		if(_cruiseVelo == 0f)
		{
			if(drivetrain.velo > 5f)
			{
				_cruiseStatusCallback = stateCallback;
				_cruiseVelo = drivetrain.velo;
				if(_cruiseStatusCallback != null)
				{
					_cruiseStatusCallback(true);
				}
			}
		}
		else
		{
			_cruiseVelo = 0f;
			_cruiseThrottle = 0f;
			if(_cruiseStatusCallback != null)
			{
				_cruiseStatusCallback(false);
			}
		}
	}
	
	/// <summary>
	/// Replaces only the first material of the first shadow caster. A null paint leaves it
	/// unchanged.
	/// </summary>
	public void SetPaint(PaintProperties p)
	{
		if(p != null)
		{
			Material[] ms = ShadowCasters[0].sharedMaterials;
			ms[0] = p.Mat;
			ShadowCasters[0].sharedMaterials = ms;
		}
	}
	
	/// <summary>
	/// Engine values are applied before CalcValues, and the gear ratios are copied after it. The
	/// ratio array is replaced only when its length differs; for example, a 5-gear engine on a
	/// 6-ratio drivetrain gets a new 5-element array.
	/// </summary>
	public void SetProperties(VehicleProperties vp)
	{
		EngineProperties ep = vp.GetEngine(vp.ActiveEngine);
		WheelProperties wp = vp.GetWheel(vp.ActiveWheel);
		PaintProperties pp = vp.GetPaint();
		
		Drivetrain drivetrain = GetComponent<Drivetrain>();
		drivetrain.shiftTime = ep.ShiftTime;
		drivetrain.SetTorqueCurve(ep.TorqueCurve, true);
		drivetrain.fuelConsumptionAtConstantSpeed = ep.FuelConsumption;
		drivetrain.CalcValues(1f, true);
		if(drivetrain.gearRatios.Length != ep.Gears.Length)
		{
			drivetrain.gearRatios = new float[ep.Gears.Length];
		}
		ep.Gears.CopyTo(drivetrain.gearRatios, 0);
		// Set fuel properties
		FuelTank fuelTank = GetComponent<FuelTank>();
		if(fuelTank != null)
		{
			fuelTank.tankCapacity = ep.Tank;
			// Capacity comes from the engine, and the fill level comes from vp.Fuel.
			fuelTank.currentFuel = vp.Fuel;
		}
		// Set appearance properties
		SetPaint(pp);
		SetWheels(wp);
		SetAccessories(vp.Accessories);
	}
	
	/// <summary>
	/// Front wheels take FrontMesh and rear wheels take RearMesh. With a SecondMaterial, a one-slot
	/// renderer grows to two slots, and otherwise slot 1 is replaced. Without one, only a two-slot
	/// renderer is cut back to its first material.
	/// </summary>
	public void SetWheels(WheelProperties p)
	{
		if(p != null)
		{
			Axles ax = GetComponent<Axles>();
			foreach(Wheel w in ax.frontAxle.wheels)
			{
				MeshFilter mf = w.model.GetComponentInChildren<MeshFilter>();
				mf.mesh = p.FrontMesh;
				if(p.SecondMaterial != null)
				{
					Renderer rend = mf.renderer;
					Material[] ms = rend.sharedMaterials;
					Material[] result = ms;
					if(ms.Length == 1)
					{
						result = new Material[2];
						result[0] = ms[0];
					}
					result[1] = p.SecondMaterial;
					rend.sharedMaterials = result;
				}
				else
				{
					Renderer rend = mf.renderer;
					Material[] ms = rend.sharedMaterials;
					Material[] result = ms;
					if(ms.Length == 2)
					{
						result = new Material[]{ms[0]};
						rend.sharedMaterials = result;
					}
				}
			}
			foreach(Wheel w in ax.rearAxle.wheels)
			{
				MeshFilter mf = w.model.GetComponentInChildren<MeshFilter>();
				mf.mesh = p.RearMesh;
				if(p.SecondMaterial != null)
				{
					Renderer rend = mf.renderer;
					Material[] ms = rend.sharedMaterials;
					Material[] result = ms;
					if(ms.Length == 1)
					{
						result = new Material[2];
						result[0] = ms[0];
					}
					result[1] = p.SecondMaterial;
					rend.sharedMaterials = result;
				}
				else
				{
					Renderer rend = mf.renderer;
					Material[] ms = rend.sharedMaterials;
					Material[] result = ms;
					if(ms.Length == 2)
					{
						result = new Material[]{ms[0]};
						rend.sharedMaterials = result;
					}
				}
			}
		}
	}
	
	public void ShowHeadlamps(bool show)
	{
		foreach(GameObject go in Headlamps)
		{
			go.SetActive(show);
		}
	}
	#endregion
	
	#region Get/Set
	
	/// <summary>
	/// Collects the AccessoryProperties under AccessoryRoot, inactive ones included, and collects
	/// again while the cached array is empty. Without a root it caches an empty array, so the
	/// result is never null.
	/// </summary>
	public AccessoryProperties[] Accessories
	{
		get
		{
			if(AccessoryRoot != null)
			{
				if(_accessories == null || _accessories.Length == 0)
				{
					_accessories = AccessoryRoot.GetComponentsInChildren<AccessoryProperties>(true);
				}
			}
			else if(_accessories == null)
			{
				_accessories = new AccessoryProperties[0];
			}
			return _accessories;
		}
	}
	
	public int ActiveCamera
	{
		get
		{
			return _cam;
		}
	}
	public MonoBehaviour CameraScript
	{
		get
		{
			return MainCamera;
		}
	}
	public virtual CargoBase Cargo
	{
		get
		{
			return _cargo;
		}
	}
	/// <summary>
	/// The getter scales the accumulated world distance by 6000/108 and rounds, so 108 units reads
	/// as 6000. The setter stores the raw value without scaling.
	/// </summary>
	public int TravelDistance
	{
	    get
		{
		    return Mathf.RoundToInt((_travelDistance*6000.0f)/108.0f);
          
		}
		set
		{
			_travelDistance = value;
		}
	}
	/// <summary>
	/// Returns 0 until drivetrain is available.
	/// </summary>
	public float Velocity
	{
		get
		{
			if(drivetrain != null)
			{
				return drivetrain.velo;
			}
			return 0f;
		}
	}
	public TrafficWaypoint Waypoint
	{
		get
		{
			return _currentWaypoint;
		}
	}
	#endregion
	
	#region MonoBehaviour
	/// <summary>
	/// Sets MainCamera to the smooth-follow script on the game manager's camera, which Initialize
	/// and SetCamera rely on. Without a CTSGameManager, MainCamera stays null.
	/// </summary>
	protected void Awake()
	{
		_transf = transform;
		_gm = GameManager.Instance() as CTSGameManager;
		if(_gm != null)
		{
			MainCamera = _gm.MainCamera.GetComponent<CameraSmoothFollow>();
		}
	}
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if(_cruiseVelo > 0f)
		{
			// Stop cruise control when velocity below certain amount.
			if(drivetrain.velo < 3f)
			{
				// Below 3, cruise disengages and the method returns early. Distance is not lost,
				// because _prevPos is not advanced and the next step counts the movement.
				_cruiseVelo = 0f;
				if(_cruiseStatusCallback != null)
				{
					_cruiseStatusCallback(false);
				}
				return;
			}
			// Calculate cruise control
			float velDiff = _cruiseVelo - drivetrain.velo;
			// Lerp clamps its fraction. Being 2 below the target gives 0.55, being 4 or more below
			// gives 1, and at or above the target the throttle holds at 0.1.
			_cruiseThrottle = Mathf.Lerp(0.1f, 1f, velDiff / 4f);
		}
		// These vectors are in world space
		Vector3 dist = (_transf.position - _prevPos);
		float dis = dist.magnitude;
		_travelDistance += dis;
		_prevPos = _transf.position;
	}

	/// <summary>
	/// A pending _gear request is applied once and then reset to -1. Otherwise the current gear is
	/// kept.
	/// </summary>
	protected override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
	{
		_input.GetInput(out throttleInput, out brakeInput, out steerInput, out handbrakeInput);
		// If player wishes to switch gears (outside of auto)
		if(_gear >= 0)
		{
			// If going backwards and shift requested is to go forwards
			if(drivetrain.gear == drivetrain.firstReverse)
			{
				// Changing between reverse and a forward gear while velo is above 1 sets
				// grindGears and keeps the current gear. The request is still discarded, so the
				// player has to shift again.
				if(_gear >= drivetrain.first && drivetrain.velo > 1f)
				{
					// grind the gears, if moving forward
					drivetrain.grindGears = true;
					targetGear = drivetrain.gear;
				}
				else
				{
					targetGear = _gear;
				}
			}
			// or going forwards and shift requested is to go backwards
			else if(drivetrain.gear >= drivetrain.first)
			{
				if(_gear == drivetrain.firstReverse && drivetrain.velo > 1f)
				{
					drivetrain.grindGears = true;
					targetGear = drivetrain.gear;
				}
				else
				{
					targetGear = _gear;
				}
			}
			// or this is either a requested shift, or we're currently in neutral
			// so just shift if requested
			else
			{
				targetGear = _gear;
			}
			_gear = -1;
		}
		else
		{
			targetGear = drivetrain.gear;
		}
		// If the drivetrain has finished the shift, transition the gear state machine
		// This should allow any possibility of grinding gears to complete before 
		// transitioning.
		if(drivetrain.gear == targetGear && _input.Gear != drivetrain.gear)
		{
			// The input's gear and the camera lock change only once drivetrain.gear equals the
			// target, so a grind or a shift in progress leaves them as they are.
			_input.SetGear(drivetrain.gear);
			// Crude, but when in reverse and looking backwards, turn the head around.
			if(drivetrain.gear == drivetrain.firstReverse)
			{
				CameraSmoothFollow css = CameraScript as CameraSmoothFollow;
				if(css != null)
				{
					css.LockWhenOrbited = true;
				}
			}
			else
			{
				CameraSmoothFollow css = CameraScript as CameraSmoothFollow;
				if(css != null)
				{
					css.LockWhenOrbited = false;
				}
			}
		}
	    // Braking above 0.2 lowers the target by 4 per second and disengages below 5. Throttle
	    // above 0.9 raises the target by 1 per second. In every case the player's throttle is
	    // replaced by _cruiseThrottle.
	    if(_cruiseVelo > 0f)
		{
			if(brakeInput > 0.2f)
			{
				// Stop cruise control when braking.
				_cruiseVelo -= (4f*Time.deltaTime);
				if(_cruiseVelo < 5f)
				{
					_cruiseVelo = 0f;
					if(_cruiseStatusCallback != null)
					{
						_cruiseStatusCallback(false);
					}
				}
			}
			else if(throttleInput > 0.9f)
			{
				// Increase cruise speed by pressing throttle.
				_cruiseVelo += (Time.deltaTime);
			}
			throttleInput = _cruiseThrottle;
		}
		// No clutching the manual transmissions.
		clutchInput = 0f;
		// This controller never requests an engine start.
		startEngineInput = false;
	}

	/// <summary>
	/// Interior and exterior sets are always opposite. Shadow casting and receiving on
	/// ShadowCasters are turned off in first-person mode.
	/// </summary>
	protected void ActivateFirstPersonObjects(bool active)
	{
		foreach(GameObject go in InteriorObjects)
		{
			go.SetActive(active);
		}
		foreach(GameObject go in ExteriorObjects)
		{
			go.SetActive(!active);
		}
		if(Dashboard != null)
		{
			Dashboard.ShowNeedles(active);
		}
		foreach(Renderer r in ShadowCasters)
		{
			r.receiveShadows = !active;
			r.castShadows = !active;
		}
	}
	
	private void OnTriggerEnter(Collider col)
	{
		TrafficWaypoint tw = col.GetComponent<TrafficWaypoint>();
		// This isn't used anymore since we do waypoint detection from the player side instead.
		if(CheckValidWaypoint(tw))
		{
		}
	}
				
	/// <summary>
	/// Checks whether the waypoint that was just hit is a new one facing
	/// roughly our direction, and if so makes it the current waypoint.
	/// </summary>	
	protected bool CheckValidWaypoint(TrafficWaypoint tw)
	{
		if(tw == null)
		{
			return false;
		}
		if(tw == _currentWaypoint)
		{
			return false;
		}
		// Rejects waypoints facing 90 degrees or more away from the vehicle's heading.
		if(Vector3.Angle(_transf.forward, tw.Transf.forward) >= 90f)
		{
			return false; 
		}
		_currentWaypoint = tw;
		return true;
	}
	
	/// <summary>
	/// Expects an array of three booleans from TurnSignals and passes them straight to the input.
	/// </summary>
	private void OnTurnSignals(object arg)
	{
		object[] args = arg as object[];
		_input.SetDirLights((bool)args[0], (bool)args[1], (bool)args[2]);
	}
	
	/// <summary>
	/// Toggles left and forces right off; the right action mirrors this, so these actions never
	/// turn both signals on.
	/// </summary>
	private void PerformDirLeftAction()
	{
		TurnSignals ts = GetComponent<TurnSignals>();
		if(ts != null)
		{
			ts.SetDirLights(!ts.Left, false);
		}
	}

	private void PerformDirRightAction()
	{
		TurnSignals ts = GetComponent<TurnSignals>();
		if(ts != null)
		{
			ts.SetDirLights(false, !ts.Right);
		}
	}
	
	/// <summary>
	/// Gearbox "action".  Either shifts directly into the requested gear or,
	/// for the simple shifter, shifts into first when pushed forward from
	/// reverse or neutral, and into reverse when pulled back from a forward
	/// gear or neutral.
	/// </summary>
	protected void PerformGearboxAction(object args)
	{
		object[] array = args as object[];
		// For example, slot -1 in neutral requests firstReverse, and slot 1 in second gear
		// requests nothing. A slot of 0 counts as backwards.
		bool direct = (bool)array[0];
		if(direct)
		{
			_gear = (int)array[1];
		}
		else
		{
			int slot = (int)array[1];
			if(slot > 0)
			{
				if(drivetrain.gear == drivetrain.firstReverse ||
				   drivetrain.gear == drivetrain.neutral)
				{
					_gear = drivetrain.first;
				}
			}
			else
			{
				if(drivetrain.gear >= drivetrain.first ||
				   drivetrain.gear == drivetrain.neutral)
				{
					_gear = drivetrain.firstReverse;
				}
			}
		}
	}
	
	/// <summary>
	/// On press, plays the horn once from the start without looping; on release, stops it. args is
	/// a boxed bool.
	/// </summary>
	private void PerformHornAction(object args)
	{
		bool down = (bool)args;
		if(HornAudio != null)
		{
			if(down)
			{
				HornAudio.loop = false;
				HornAudio.Play();
			}
			else
			{
				HornAudio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Uses only the first fuel tank. The fuel slider's parent is hidden when there is no tank.
	/// </summary>
	protected override void Start ()
	{
		base.Start();
		if(drivetrain.fuelTanks.Length > 0)
		{
			_fuelTank = drivetrain.fuelTanks[0];
		}
		if(GameMenuHelper.Instance != null)
		{
			_fuelui = GameMenuHelper.Instance.Fuel;
			_fuelui.transform.parent.gameObject.SetActive(_fuelTank != null);
		}
		// Initialize position so it starts at 0 and not at arbitrary start.
		_prevPos = _transf.position;
	}
	
	protected override void Update ()
	{
		base.Update();	
		// Emission follows rpm; at 2000 rpm the rate is 24 and the start speed 1. Smoke goes from
		// white to black as throttle rises, and an empty tank stops emission.
		if(Exhausts != null)
		{
			foreach(ParticleSystem es in Exhausts)
			{
				// A drivetrain without a tank never runs dry.
				if(_fuelTank == null || _fuelTank.currentFuel > 0f)
				{
					es.emissionRate = drivetrain.rpm * 0.012f;
					es.startSpeed = drivetrain.rpm * 0.0005f;
					es.startColor = Color.Lerp(Color.white, Color.black, throttle);
				}
				else
				{
					es.emissionRate = 0f;
				}
			}
		}
		if(_fuelTank != null && _fuelui != null)
		{
			// The slider shows fuel as a fraction of capacity, so a tank half full reads 0.5.
			_fuelui.value = _fuelTank.currentFuel / _fuelTank.tankCapacity;
		}
	}
	#endregion
}
