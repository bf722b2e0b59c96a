// A vehicle of the game's data: its price and unlock, the player's use of it and its parts.
public class VehicleProperties
{
	public int ID;
	public string Name;
	public bool Owned;
	public int Jobs;
	public int Mileage;
	public float Fuel;
	public int Price;
	public int UnlockValue;
	public string IAPId;
	public int ActiveEngine;
	public int ActiveWheel;
	public int ActivePaint;
	public int[] Accessories = new int[1];
	public EngineProperties[] Engines = new EngineProperties[0];
	public WheelProperties[] Wheels = new WheelProperties[0];
	public PaintProperties[] Paints = new PaintProperties[0];

	public EngineProperties GetEngine()
	{
		return GetEngine(ActiveEngine);
	}

	public EngineProperties GetEngine(int i)
	{
		return Engines[i];
	}

	public WheelProperties GetWheel(int i)
	{
		return (i >= 0 && i < Wheels.Length) ? Wheels[i] : null;
	}

	public PaintProperties GetPaint()
	{
		return (ActivePaint >= 0 && ActivePaint < Paints.Length) ? Paints[ActivePaint] : null;
	}
}
