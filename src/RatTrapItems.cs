/// <summary>
/// Type of the HUD's unused RatTrapItems field.
/// </summary>
public enum RatTrapItems
{
}
