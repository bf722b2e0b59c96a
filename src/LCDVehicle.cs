/*
 * Fills a small vehicle stats screen, reusing the peak power and torque helpers from LCDEngine; if
 * either the properties or the drivetrain is null, every label shows placeholder text.
 */
using UnityEngine;

/// <summary>
/// Small screen for vehicle stats
/// </summary>
public class LCDVehicle : MonoBehaviour
{
    public  UILabel VehicleName;
    public  UILabel EnginePower;
    public  UILabel Property1;
    public  UILabel Property2;
    public  UILabel Property3;
    public  UILabel Mileage;

    /// <summary>
    /// Set the vehicle
    /// </summary>
    /// <param name="vp"></param>
    public void SetVehicle(VehicleProperties vp, Drivetrain drive)
    {
        if (vp != null && drive != null) {
            VehicleName.text = vp.Name;
            EnginePower.text = LCDEngine.GetMaxPower(vp.GetEngine()) + "HP";
            Property1.text = LCDEngine.GetMaxTorque(vp.GetEngine()) + "Nm";
            // Two entries of gearRatios are left out of the count, so a length of 7 shows "5
            // gears".
            Property2.text = (drive.gearRatios.Length - 2) + " gears";
            // Uses the singular "job" only when Jobs is exactly 1.
            Property3.text = vp.Jobs + (vp.Jobs == 1 ? " job" : " jobs");
            // Divides Mileage by 1000 for the km label, so 25000 shows "25 km".
            Mileage.text = (vp.Mileage / 1000) + " km";
        } else {
            VehicleName.text = "-";
            EnginePower.text = "-hp";
            Property1.text = string.Empty;
            Property2.text = string.Empty;
            Property3.text = string.Empty;
            Mileage.text = "-km";
        }
    }
}
