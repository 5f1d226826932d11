using UnityEngine;

/// <summary>
/// Moves along the axis speeds until maxMovement from the start of the leg, then reverses. Each new
/// leg starts where the last one stopped.
/// </summary>
[ExecuteInEditMode()]
public class CubeMover : MonoBehaviour {
    public float maxMovement = 10.0f;
    public float xSpeed;
    public float ySpeed;
    public float zSpeed;
    Vector3 startPos = Vector3.zero;
    bool forward = true;
	// Use this for initialization
	void Start () {
        startPos = transform.position;
	}
	// Update is called once per frame
	void Update () {
        // Runs in the editor too, where it must not move the object.
        if (!Application.isPlaying)
        {
            return;
        }
        Vector3 position = transform.position;
        position.x += xSpeed * Time.deltaTime * (forward ? 1 : -1);
        position.y += ySpeed * Time.deltaTime * (forward ? 1 : -1);
        position.z += zSpeed * Time.deltaTime * (forward ? 1 : -1);
        transform.position = position;
        // Checked after moving, so each leg can pass maxMovement by up to one frame's step.
        if (Vector3.Distance(startPos, position) >= maxMovement)
        {
            forward = !forward;
            startPos = transform.position;
        }
    }
}
