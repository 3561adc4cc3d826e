/// <summary>
/// Answers a dialog can give back: Ok, Cancel, Yes or No.
/// </summary>
public enum DialogResult
{
	Ok,
	Cancel,
	Yes,
	No
}
