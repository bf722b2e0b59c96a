// Stands in for the vehicle physics package's Axle: the wheels on one axle.
[System.Serializable]
public class Axle
{
    public Wheel[] wheels = new Wheel[0];
}
