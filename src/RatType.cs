/// <summary>
/// The six kinds of rat the game tells apart.
/// </summary>
public enum RatType
{
	RegularRat,
	PackRat,
	SpeedyRat,
	SoldierRat,
	SmartyRat,
	HoodRat
}
