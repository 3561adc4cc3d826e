/// <summary>
/// What a level asks of the player: the number of rats to kill to win it.
/// </summary>
[System.Serializable]
public class LevelInfo
{
	public int minRatsKillCount;
}
