/// <summary>
/// The states of a rat; each name is also the Animator bool that plays its animation.
/// </summary>
public enum RatState
{
	None,
	RunToFood,
	Grab,
	Turn,
	RunAway,
	ReactOnTap,
	ReactOnSpringTrap,
	ReactOnGlueTrap,
	ReactOnSimpleDeath,
	ReactOnRMP,
	ReactOnMP3,
	Death
}
