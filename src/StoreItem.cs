/// <summary>
/// Items in the store, each with a matching stock count in CommonData.
/// </summary>
public enum StoreItem
{
	MP3,
	Mine,
	SpringTrap,
	GlueTrap,
	RMP,
	Crackers
}
