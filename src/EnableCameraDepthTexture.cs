/*
 * Makes the attached Camera render a depth texture, in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnableCameraDepthTexture : MonoBehaviour
{
    void Start()
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
}
