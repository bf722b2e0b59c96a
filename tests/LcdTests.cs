using UnityEngine;
using Xunit;

public class LcdTests
{
    // A screen with a label on each of its UILabel fields.
    internal static T Screen<T>() where T : MonoBehaviour
    {
        T lcd = TestWorld.Add<T>(TestWorld.Go("LCD"));
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(UILabel)) f.SetValue(lcd, TestWorld.Add<UILabel>(TestWorld.Go(f.Name, lcd.transform)));
        return lcd;
    }

    [Fact]
    public void EngineMaxPowerTorqueAndEmptyLabels()
    {
        EngineHost.Reset();
        EngineProperties ep = new EngineProperties();
        ep.TorqueCurve = new[] { new TorquePoint { torque = 1200, rpm = 1000 }, new TorquePoint { torque = 2000, rpm = 1500 } };
        Assert.Equal(427, LCDEngine.GetMaxPower(ep));
        Assert.Equal(2000, LCDEngine.GetMaxTorque(ep));
        LCDEngine lcd = Screen<LCDEngine>();
        lcd.SetEngine(null);
        Assert.Equal("- -kw -Nm Shift time -s -L/100km Tank -L",
            string.Join(" ", lcd.Name.text, lcd.Power.text, lcd.Torque.text, lcd.ShiftTime.text, lcd.FuelConsumption.text, lcd.TankSize.text));
    }
}
