// The sheet listing the vehicles.
public class VehiclesSheet : MenuSheet
{
}
