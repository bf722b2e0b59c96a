// Stands in for the vehicle physics package's torque curve point.
public struct TorquePoint
{
    public int torque;
    public int rpm;
}
