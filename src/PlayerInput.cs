using UnityEngine;

// The player's controls: pedals and steering on the axes, gears (PageUp, PageDown),
// signals (Q, E) and horn (H) on keys; keeps the gear and signals the HUD shows.
public class PlayerInput : MonoBehaviour
{
	public CallbackArg GearboxAction;
	public int Gear;
	public bool DirLeft;
	public bool DirRight;

	private int _gearbox;
	private Drivetrain _drivetrain;
	private Callback _left;
	private Callback _right;
	private CallbackArg _horn;

	public void GetInput(out float throttle, out float brake, out float steer, out float handbrake)
	{
		float v = Input.GetAxis("Vertical");
		throttle = Mathf.Max(v, 0f);
		brake = Mathf.Max(-v, 0f);
		steer = Input.GetAxis("Horizontal");
		handbrake = Input.GetKey(KeyCode.Space) ? 1f : 0f;
	}

	public void SetGearbox(int mode, Drivetrain drivetrain)
	{
		_gearbox = mode;
		_drivetrain = drivetrain;
	}

	public void SetGear(int gear)
	{
		Gear = gear;
	}

	public void BindCallbacks(Callback left, Callback right, CallbackArg horn)
	{
		_left = left;
		_right = right;
		_horn = horn;
	}

	public void SetDirLights(bool left, bool right, bool lit)
	{
		DirLeft = left;
		DirRight = right;
	}

	void Update()
	{
		if (GearboxAction != null)
		{
			if (Input.GetKeyDown(KeyCode.PageUp))
			{
				Shift(1);
			}
			if (Input.GetKeyDown(KeyCode.PageDown))
			{
				Shift(-1);
			}
		}
		if (Input.GetKeyDown(KeyCode.Q) && _left != null)
		{
			_left();
		}
		if (Input.GetKeyDown(KeyCode.E) && _right != null)
		{
			_right();
		}
		if (_horn != null)
		{
			if (Input.GetKeyDown(KeyCode.H))
			{
				_horn(true);
			}
			if (Input.GetKeyUp(KeyCode.H))
			{
				_horn(false);
			}
		}
	}

	// Gearbox 2 and up shifts gear by gear; below that the simple shifter asks for forward or reverse.
	void Shift(int dir)
	{
		if (_gearbox > 1)
		{
			GearboxAction(new object[] { true, Mathf.Clamp(Gear + dir, 0, _drivetrain.gearRatios.Length - 1) });
		}
		else
		{
			GearboxAction(new object[] { false, dir });
		}
	}
}
