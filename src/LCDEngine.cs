using UnityEngine;

/// <summary>
/// Small screen for engine stats
/// </summary>
public class LCDEngine : MonoBehaviour
{
    public UILabel  Name;
    public UILabel  Power;
    public UILabel  Torque;
    public UILabel  ShiftTime;
    public UILabel  FuelConsumption;
    public UILabel  TankSize;

    /// <summary>
    /// Compute the maximum power for an engine
    /// </summary>
    /// <returns></returns>
    public static int GetMaxPower(EngineProperties ep)
    {
        int ret = 0;
        foreach (var ed in ep.TorqueCurve) {
            // Power in kW is torque in Nm times rpm divided by 9548.8. For example, 2000Nm at
            // 1500rpm gives 314kW.
            int pwr = Mathf.RoundToInt((ed.torque * ed.rpm) / 9548.8f);         // torque (Nm) * rpm / 9548.8 = power in kW
            if (pwr > ret) ret = pwr;
        }

        // Converts kW to HP: 314kW times 1.359 gives 427HP. The kW value was already rounded per
        // curve point, before this conversion.
        return Mathf.RoundToInt(ret * 1.359f);
    }

    /// <summary>
    /// Compute the maximum torque for an engine
    /// </summary>
    /// <returns></returns>
    public static int GetMaxTorque(EngineProperties ep)
    {
        int ret = 0;
        foreach (var ed in ep.TorqueCurve) {
            // Returns 0 when the torque curve is empty.
            if (ed.torque > ret) ret = ed.torque;
        }

        return ret;
    }

    /// <summary>
    /// Set engine
    /// </summary>
    /// <param name="ep"></param>
    public void SetEngine(EngineProperties ep)
    {
        if (ep != null) {
            Name.text = ep.Name;
            Power.text = GetMaxPower(ep).ToString() + "HP";
            Torque.text = GetMaxTorque(ep).ToString() + "Nm";
            ShiftTime.text = "Shift time " + ep.ShiftTime.ToString() + "s";
            FuelConsumption.text = ep.FuelConsumption.ToString() + " L/100km";
            TankSize.text = "Tank " + ep.Tank.ToString() + "L";
        } else {
            Name.text = "-";
            Power.text = "-kw";
            Torque.text = "-Nm";
            ShiftTime.text = "Shift time -s";
            FuelConsumption.text = "-L/100km";
            TankSize.text = "Tank -L";
        }
    }
}
