using UnityEngine;

public class FrameRate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Requests 60 fps; Unity ignores this while vSync is on.
		Application.targetFrameRate = 60;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
