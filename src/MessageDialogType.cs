/// <summary>
/// Kinds of message dialog: Ok alone, Ok with Cancel, or Yes with No.
/// </summary>
public enum MessageDialogType
{
	Ok,
	OkCancel,
	YesNo
}
