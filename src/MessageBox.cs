/*
 * Shows a modal dialog with a title, a message and one or two buttons labelled according to
 * MessageDialogType. Show fills in the text, stores the caller's context and activates the screen.
 * The button handlers hide the screen, turn the button and dialog type into a DialogResult, and
 * raise DialogDismissed with that result and the stored context. One DialogDismissedEventArgs
 * instance, created in Start, is reused for every dismissal, so a listener that keeps it sees it
 * overwritten by the next dismissal.
 */
using System;
using UnityEngine;

public class MessageBox : MonoBehaviour {
	#region Public Variables
	
		public UILabel Title;
		public UILabel Message;
		public GameObject Button1GameObject;
		public GameObject Button2GameObject;
		public UILabel Button1Label;
		public UILabel Button2Label;
		/// <summary>
		/// These are local positions: (0, -55) places button 1 on its own, and (-130, -40) places
		/// it beside button 2.
		/// </summary>
		private Vector3 _button1Position = new Vector3(0, -55, 0);
		private Vector3 _button1DefaultPosition = new Vector3(-130, -40, 0);
		public GameObject MessageBoxScreen;
	
	#endregion
	
	#region Private Variables
	
		private DialogDismissedEventArgs _dialogDismissedEventArgs;
		private MessageDialogType _messageDialogType;
		private System.Object _context;
	
	#endregion
	
	#region Properties
	
		public object Context { 
			get {
				return _context;
			}
			set {
				_context = value;
			}
		}
		
	#endregion
	
	#region Events
		
		public event EventHandler<DialogDismissedEventArgs> DialogDismissed;
		
	#endregion
	
	#region Public Methods
	
		public void Show(string title, string message, MessageDialogType messageType, System.Object context, bool enableFadedBg = true){
			Title.text = title;
			Message.text = message;
			_context = context;
			
			MessageBoxScreen.SetActive(true);
			
			_messageDialogType = messageType;
			switch(messageType) {
			// The OkCancel case explicitly returns button 1 to its paired position, because an
			// earlier Ok dialog may have centered it.
			case MessageDialogType.OkCancel: {
					Button1GameObject.transform.localPosition = _button1DefaultPosition;
					Button1Label.text = "Ok";
					Button2Label.text = "Cancel";
					Button1GameObject.SetActive(true);
					Button2GameObject.SetActive(true);
					break;
				}
			case MessageDialogType.YesNo: {
					Button1Label.text = "Yes";
					Button2Label.text = "No";
					Button1GameObject.SetActive(true);
					Button2GameObject.SetActive(true);
					break;
				}
			// A single-button dialog hides button 2 and centers button 1.
			case MessageDialogType.Ok: {
					Button1Label.text = "Ok";
					Button1GameObject.SetActive(true);
					Button1GameObject.transform.localPosition = _button1Position;
					Button2GameObject.SetActive(false);
					break;
				}
		}
		
	}
	
	/// <summary>
	/// Hiding also returns button 1 to its paired position, ready for the next two-button dialog.
	/// </summary>
	public void Hide() {
		MessageBoxScreen.SetActive(false);
		Button1GameObject.transform.localPosition = _button1DefaultPosition;
	}
	
	#endregion
	
	#region Private/Protected Methods
		
		/// <summary>
		/// The box is hidden before listeners run. Button 1 maps to Ok for Ok and OkCancel dialogs,
		/// and to Yes for YesNo dialogs.
		/// </summary>
		public void OnButton1Click() {
			Hide();
			if (_messageDialogType == MessageDialogType.Ok) {
				_dialogDismissedEventArgs.DialogResult = DialogResult.Ok;
			}
			else if (_messageDialogType == MessageDialogType.YesNo) {
				_dialogDismissedEventArgs.DialogResult = DialogResult.Yes;
			}
			else if (_messageDialogType == MessageDialogType.OkCancel){
				_dialogDismissedEventArgs.DialogResult = DialogResult.Ok;
			}
			_dialogDismissedEventArgs.Context = _context;
			OnDialogDismissed(_dialogDismissedEventArgs);
		}
		
		/// <summary>
		/// Button 2 is visible only for OkCancel and YesNo, where it maps to Cancel and No
		/// respectively.
		/// </summary>
		public void OnButton2Click() {
			Hide();
			if (_messageDialogType == MessageDialogType.OkCancel){
				_dialogDismissedEventArgs.DialogResult = DialogResult.Cancel;
			}
			else if (_messageDialogType == MessageDialogType.YesNo) {
				_dialogDismissedEventArgs.DialogResult = DialogResult.No;
			}
			_dialogDismissedEventArgs.Context = _context;
			OnDialogDismissed(_dialogDismissedEventArgs);
		}
	
		protected void OnDialogDismissed(DialogDismissedEventArgs eventArgs){
			// Raising the event with no subscribers does nothing.
			if (DialogDismissed != null) {
				DialogDismissed(this, eventArgs);
			}
		}
	
		/// <summary>
		/// The box starts hidden, and the shared event args exist only after this runs.
		/// </summary>
		void Start () {
			MessageBoxScreen.SetActive(false);
			_dialogDismissedEventArgs = new DialogDismissedEventArgs();
		}
		
	#endregion
}
