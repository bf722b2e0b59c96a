// Stands in for the vehicle physics package's SteeringWheel: the controller it belongs to.
using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
    public CarController carController;
}
