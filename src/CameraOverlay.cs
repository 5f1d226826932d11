/*
 * Scales the camera's child transforms each frame so that they fill the camera's view, like a
 * screen-covering overlay. Start collects the children once, and Update recomputes their sizes. In
 * orthographic mode every quad gets the same size, taken from orthographicSize and the screen
 * aspect. In perspective mode each quad is turned to face the camera and is sized from its own
 * distance and the field of view. Runs in edit mode as well.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(Camera))]
public class CameraOverlay : MonoBehaviour
{
    /// <summary>
    /// Stays null when the camera has no children, and Update then does nothing.
    /// </summary>
    private List<Transform> quads;

    // Use this for initialization
    void Start()
    {
        Transform[] quadsArray = gameObject.GetComponentsInChildren<Transform>();
        if (quadsArray.Length > 0)
        {
            foreach (Transform quad in quadsArray)
            {
                // GetComponentsInChildren also returns the object's own transform, so the camera
                // itself is skipped.
                if (quad != transform)
                {
                    if (quads == null)
                        quads = new List<Transform>();
                    quads.Add(quad);
                }
            }
        }

        if (quads == null || !GetComponent<Camera>())
        {
            Debug.Log("This script must be attached to Camera. Camera must have at least one Quad Transform as a child");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Camera>() && quads != null)
        {
            if (GetComponent<Camera>().orthographic)
            {
                // Example: orthographicSize 5 on a 1920×1080 screen gives a height of 10 and a
                // width of about 17.78.
                float screenAspect = (float)Screen.width / (float)Screen.height;
                float camHeight = GetComponent<Camera>().orthographicSize * 2;

                Vector3 scale = new Vector3(camHeight * screenAspect, camHeight, 0);

                foreach (Transform quad in quads)
                {
                    quad.localScale = new Vector3(scale.x, scale.y, 1);
                }
            }
            else
            {
                foreach (Transform quad in quads)
                {
                    float distance = Vector3.Distance(quad.position, GetComponent<Camera>().transform.position);
                    // LookAt turns quad.forward toward the camera, so the shift along -forward
                    // below moves the quad away from it.
                    quad.LookAt(GetComponent<Camera>().transform);

                    // Within the near clip plane the quad would be clipped, so it is shifted away
                    // from the camera by 1.1 × nearClipPlane and its distance is measured again.
                    if (distance < GetComponent<Camera>().nearClipPlane)
                    {
                        Vector3 shift = -1.1f * GetComponent<Camera>().nearClipPlane * quad.forward;
                        quad.Translate(shift, Space.World);
                        distance = Vector3.Distance(quad.position, GetComponent<Camera>().transform.position);
                    }

                    // The visible height at distance d is 2·d·tan(fov/2). For example, fov 60 at d
                    // 10 gives about 11.55, and multiplying by the aspect gives the width.
                    float frustumHeight = Mathf.Tan(GetComponent<Camera>().fieldOfView * Mathf.Deg2Rad * 0.5f) * distance * 2;
                    float frustumWidth = frustumHeight * GetComponent<Camera>().aspect;

                    quad.localScale = new Vector3(frustumWidth, frustumHeight, 1);
                }
            }
        }
    }
}
