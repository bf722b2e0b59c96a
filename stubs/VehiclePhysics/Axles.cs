// Stands in for the vehicle physics package's Axles: the front and rear axle of a vehicle or trailer.
using UnityEngine;

public class Axles : MonoBehaviour
{
    public Axle frontAxle = new Axle();
    public Axle rearAxle = new Axle();

    public Wheel[] allWheels
    {
        get
        {
            Wheel[] all = new Wheel[frontAxle.wheels.Length + rearAxle.wheels.Length];
            frontAxle.wheels.CopyTo(all, 0);
            rearAxle.wheels.CopyTo(all, frontAxle.wheels.Length);
            return all;
        }
    }
}
