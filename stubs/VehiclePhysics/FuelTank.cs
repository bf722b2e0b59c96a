// Stands in for the vehicle physics package's FuelTank.
using UnityEngine;

public class FuelTank : MonoBehaviour
{
    public float tankCapacity = 100f;
    public float currentFuel = 100f;
    public float FuelConsumed;

    public void Consume(float litres)
    {
        litres = Mathf.Min(litres, currentFuel);
        currentFuel -= litres;
        FuelConsumed += litres;
    }
}
