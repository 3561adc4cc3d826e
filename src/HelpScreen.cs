/*
 * Pages through a set of help panels, showing one at a time and keeping a matching page toggle and
 * the Previous and Next buttons in step. Input comes from left and right swipes through
 * FingerGestures, which is subscribed only while the component is enabled, and from the two button
 * click handlers. Each path moves _selectedPageNumber by one, stops at either end, and then calls
 * ShowSelectedPage to redraw. Awake records the page count and shows the first page, and Start
 * records the count again.
 */
using UnityEngine;



public class HelpScreen : MonoBehaviour {

	#region Public Variables
	
		public GameObject[] Pages;
		public UIToggle[] PageButtons;
		public UIButton PreviousButton;
		public UIButton NextButton;
	
	#endregion
	
	#region Private Variables
	
		private int _selectedPageNumber;
		private int _helpPagesCount;
	
	#endregion
	
	#region Public Methods
	
		public void Show() {
			_selectedPageNumber = 0;
			ShowSelectedPage();
		}
	
		public void Hide() {
		}
	
	#endregion
	
	
	#region Private Methods
	
		/// <summary>
		/// Both arrows are first reset to active and Normal, and then disabled at an end. With a
		/// single page both get disabled. PageButtons is indexed by the page number, so it needs at
		/// least as many entries as Pages.
		/// </summary>
		private void ShowSelectedPage() {
			PageButtons[_selectedPageNumber].value = true;

			PreviousButton.gameObject.SetActive(true);
			PreviousButton.enabled = true;
			PreviousButton.SetState(UIButtonColor.State.Normal, true);
			
			NextButton.gameObject.SetActive(true);
			NextButton.enabled = true;
			NextButton.SetState(UIButtonColor.State.Normal, true);
			
			if (_selectedPageNumber == 0) {
				PreviousButton.enabled = false;
				PreviousButton.SetState(UIButtonColor.State.Disabled, true);
			}
			
			if (_selectedPageNumber == _helpPagesCount-1) {
				NextButton.enabled = false;
				NextButton.SetState(UIButtonColor.State.Disabled, true);
			}
			
			for (int i = 0; i < Pages.Length; i++) {
				if (i == _selectedPageNumber) {
					Pages[i].SetActive(true);
				}
				else {
					Pages[i].SetActive(false);
				}
			}
		}
	
		void Start() {
			_helpPagesCount = Pages.Length;
		}
		/// <summary>
		/// The count has to be set before Show, because ShowSelectedPage compares the page number
		/// against _helpPagesCount - 1.
		/// </summary>
		void Awake() {
			_helpPagesCount = Pages.Length;
			Show();
		}
		void OnEnable() {
			FingerGestures.OnSwipe += HandleOnSwipe;
		}
		void OnDisable() {
			FingerGestures.OnSwipe -= HandleOnSwipe;
		}
	
		/// <summary>
		/// A left swipe moves forward like Next and a right swipe moves back like Previous. Other
		/// directions are ignored.
		/// </summary>
		private void HandleOnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity) {
			if (direction == FingerGestures.SwipeDirection.Left) {
				if (_selectedPageNumber == (_helpPagesCount - 1)) {
					return;
				}
				_selectedPageNumber++;
				ShowSelectedPage();
			}
			else if (direction == FingerGestures.SwipeDirection.Right) {
				if (_selectedPageNumber == 0) {
					return;
				}
				_selectedPageNumber--;
				ShowSelectedPage();
			}	
		}
	
		public void OnPrevButtonClick() {
			if (_selectedPageNumber == 0) {
				return;
			}
			
			_selectedPageNumber--;
			ShowSelectedPage();
		}
		
		public void OnNextButtonClick() {
			if (_selectedPageNumber == (_helpPagesCount - 1)) {
				return;
			}
			_selectedPageNumber++;
			ShowSelectedPage();
		}

	#endregion
}
