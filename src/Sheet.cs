/// <summary>
/// Names the menu sheets, and each value's number is an index into Sheet_913_manager.Sheets.
/// </summary>
public enum Sheet
{
	Garage,
	Option,
	Company,
	Shop
}
