// Stands in for the vehicle physics package's Wheel: model is the wheel's visible object.
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public GameObject model;
}
