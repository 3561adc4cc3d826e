/// <summary>
/// How a rat reacts to one kind of trap: whether it is held by it, and the delays of the reaction.
/// </summary>
[System.Serializable]
public class TrapData
{
	public bool Damage;
	public float ReactionDelayForRat;
	public float ReactionDelayForTrap;
	public float DelayForTrapDestroy;
}
