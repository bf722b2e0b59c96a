// Stands in for the vehicle physics package's Drivetrain: a plain model of gears, engine speed
// and fuel. gearRatios hold the whole ratio (final drive included); reverse is negative.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    public int gear = 2;
    public int firstReverse = 0;
    public int neutral = 1;
    public int first = 2;
    public float[] gearRatios = { -10f, 0f, 10f, 6f, 4f, 3f };
    public bool autoReverse = true;
    public bool shifter;
    public bool automatic = true;
    public bool grindGears;
    public float shiftTime = 0.5f;
    public float rpm;
    public float velo;
    public float totalMass = 1500f;
    public FuelTank[] fuelTanks = new FuelTank[0];
    public float fuelConsumptionAtConstantSpeed = 30f;
    public float minRPM = 800f;
    public float maxRPM = 6000f;
    public float maxTorque = 500f;
    public float wheelRadius = 0.5f;

    private TorquePoint[] _curve = new TorquePoint[0];
    private int _nextGear = -1;
    private float _shiftTimer;

    public void SetTorqueCurve(TorquePoint[] curve, bool calc)
    {
        _curve = curve;
        if (calc)
        {
            CalcValues(1f, false);
        }
    }

    // Takes the peak torque of the curve times factor, and with setMaxRPM its last rpm as the limit.
    public void CalcValues(float factor, bool setMaxRPM)
    {
        float torque = 0f;
        foreach (TorquePoint p in _curve)
        {
            torque = Mathf.Max(torque, p.torque);
            if (setMaxRPM)
            {
                maxRPM = Mathf.Max(minRPM, p.rpm);
            }
        }
        maxTorque = torque * factor;
    }

    // A new target starts a shift that lands after shiftTime; grinding holds the gear as long.
    public void Shift(int targetGear, float dt)
    {
        if (grindGears)
        {
            _shiftTimer += dt;
            if (_shiftTimer >= shiftTime)
            {
                grindGears = false;
                _shiftTimer = 0f;
            }
            return;
        }
        if (_nextGear < 0 && targetGear != gear)
        {
            _nextGear = targetGear;
            _shiftTimer = 0f;
        }
        if (_nextGear >= 0)
        {
            _shiftTimer += dt;
            if (_shiftTimer >= shiftTime)
            {
                gear = _nextGear;
                _nextGear = -1;
                _shiftTimer = 0f;
            }
        }
    }

    // Wheel force; none while shifting or grinding, at maxRPM or without fuel.
    public float Force(float throttle)
    {
        if (_nextGear >= 0 || grindGears || rpm >= maxRPM || (fuelTanks.Length > 0 && fuelTanks[0].currentFuel <= 0f))
        {
            return 0f;
        }
        return throttle * maxTorque * gearRatios[gear] / wheelRadius;
    }

    // rpm from the wheels' speed through the ratio (rad/s to rpm); fuel goes with the throttle.
    public void Run(float throttle, float dt)
    {
        rpm = Mathf.Clamp(velo * Mathf.Abs(gearRatios[gear]) / wheelRadius * 9.549f, minRPM, maxRPM);
        if (fuelTanks.Length > 0)
        {
            fuelTanks[0].Consume(throttle * fuelConsumptionAtConstantSpeed * Mathf.Max(velo, 1f) * dt / 100000f);
        }
    }
}
