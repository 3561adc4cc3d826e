using UnityEngine;

public class GUIHealthBar : MonoBehaviour 
{
	private Vector3 worldPosition;
	private Vector3 screenPosition;
	private GUIStyle myStyle;
	
	[HideInInspector]
	public float CurrentHealth = 100;
	public Color ForgroundColour = Color.red;
	
	private int healthBarHeight = 5;
	private int healthBarLeft = 110;
	private int barTop = 1;
	
	void OnGUI()
	{
		worldPosition = transform.position;

		screenPosition = Camera.main.WorldToScreenPoint(worldPosition);
		
		
		//RAYCASTING
		Ray ray = new Ray(Camera.main.transform.position, transform.position - Camera.main.transform.position);

		RaycastHit hit;
		
		float distance = Vector3.Distance(Camera.main.transform.position, this.transform.position);
		
		
		// The bar is drawn only when nothing but the object itself lies between the camera and the
		// object within their distance.
		if (!Physics.Raycast(ray, out hit, distance) || hit.transform == transform)
		{
			GUI.color = ForgroundColour;
			// Scrollbar of 0..100 used as a bar; CurrentHealth outside that range is clamped by
			// the scrollbar.
			GUI.HorizontalScrollbar(
								 new Rect(screenPosition.x - healthBarLeft/2, Screen.height - screenPosition.y - barTop, 100, 0), 
								 0, 
								 CurrentHealth, 
								 0, 
								100
								);
		}
		
		
	}
}
