using UnityEngine;

public class SimpleRotator : MonoBehaviour {

    public float speed = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spins about local Y at speed degrees per second, independent of frame rate.
        transform.Rotate(new Vector3(0, Time.deltaTime * speed, 0));
    }
}
