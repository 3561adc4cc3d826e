/*
 * Floats the object straight up at a constant speed while fading it out, then destroys it when the
 * movement finishes.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	
	public float movingSpeed;
	public float fadingSpeed;


	void Start () {

		Vector3 destination = new Vector3(transform.position.x, 10f, transform.position.z);

		Vector3[] path = {transform.position, destination};

		// When the path ends, iTween calls RemoveMe on this object.
		iTween.MoveTo(gameObject, iTween.Hash(
			"path", path,
			"speed", movingSpeed,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "RemoveMe"
			));

		iTween.FadeTo(gameObject, 0f, fadingSpeed);

	}

	void RemoveMe () {
		Destroy(gameObject);
	}

}
