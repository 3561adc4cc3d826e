/// <summary>
/// String constants for the tags that identify cheese, food items, rat traps, rats and
/// firecrackers.
/// </summary>
public class Tags
{
	public const string Cheese = "Cheese";
	public const string FoodItem = "FoodItem";
	public const string RatTrap = "RatTrap";
	public const string RatTag = "Rat";
	public const string FireCracker = "FireCracker";
}
