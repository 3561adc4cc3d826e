/// <summary>
/// Stars won; values 0 to 3 are saved as ints and compared with &gt;.
/// </summary>
public enum Rating
{
	ZeroStar = 0,
	OneStar = 1,
	TwoStar = 2,
	ThreeStar = 3
}
