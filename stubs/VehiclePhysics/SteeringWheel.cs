using UnityEngine;

// Stands in for the vehicle physics package's SteeringWheel: the controller it belongs to.
public class SteeringWheel : MonoBehaviour
{
    public CarController carController;
}
