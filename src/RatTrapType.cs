/// <summary>
/// Placeable traps; placing one takes one from its own stock in CommonData.
/// </summary>
public enum RatTrapType
{
	SpringTrap,
	GlueTrap,
	LandMine,
	FireCracker
}
