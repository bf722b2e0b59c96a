using UnityEngine;

// Stands in for the vehicle physics package's Wheel: model is the wheel's visible object.
public class Wheel : MonoBehaviour
{
    public GameObject model;
}
