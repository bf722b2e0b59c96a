// An engine a vehicle can carry: torque curve, gearbox, fuel use and tank.
public class EngineProperties
{
	public string Name;
	public TorquePoint[] TorqueCurve = new TorquePoint[0];
	public float ShiftTime;
	public float FuelConsumption;
	public int Tank;
	public float[] Gears = new float[0];
}
