/*
 * Event data for a dismissed dialog, holding the chosen result and an arbitrary context object
 * supplied by whoever opened it.
 */
using System;

public class DialogDismissedEventArgs : System.EventArgs {
	private DialogResult _dialogResult;
	private System.Object _context;
	
	public object Context
	{
		get 
		{ 
			return _context; 
		}
		set { 
			_context = value; 
		}
	}
	
	public DialogResult DialogResult 
	{ 
		get { 
			return _dialogResult; 
		} 
		set { 
			_dialogResult = value; 
		} 
	}
}
