/*
 * When N is pressed, tweens a value from the current x to x + 300 over one second, moves the 2D
 * rigidbody to each value while keeping the current y, and logs each step and the completion.
 */
using UnityEngine;

public class rigidbodytest : MonoBehaviour {

	[SerializeField]
	Rigidbody2D rigidbody2d;
	
	// Update is called once per frame
	void Update () {
		// iTween calls back by method name, so the "onupdate" and "oncomplete" strings must match
		// the method names below.
		if (Input.GetKeyDown (KeyCode.N))
			iTween.ValueTo (gameObject, iTween.Hash (
				"time", 1.0f,
				"from", transform.position.x,
				"to", transform.position.x + 300,
				"onupdate", "OnUpdate",
				"oncomplete", "OnComplete")
			);
	}

	void OnUpdate (float value) {
		Debug.Log (value);
		rigidbody2d.MovePosition (new Vector2 (value, transform.position.y));
	}

	void OnComplete () {
		Debug.Log ("OnComplete");
	}
}
