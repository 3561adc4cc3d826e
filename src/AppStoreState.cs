/// <summary>
/// States of the app store: loading, ready to buy, buying, or disabled.
/// </summary>
public enum AppStoreState
{
	Loading,
	ReadyToBuy,
	Buying,
	Disabled
}
