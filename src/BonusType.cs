/// <summary>
/// A reward shown in a notice: its title, and the coins and items it gives.
/// </summary>
public class BonusType
{
	public string BonusTitle;
	public int Coins;
	public int GlueTraps;
	public int SpringTraps;
	public int Mp3s;
	public int RMPs;
}
