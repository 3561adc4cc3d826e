/// <summary>
/// What hurt a rat; GameLevelManager passes Tap or Swipe for touches.
/// </summary>
public enum DamageType
{
	Tap,
	Swipe,
	SpringTrap,
	GlueTrap,
	LandMine,
	FireCracker,
	RMP,
	MP3
}
