/*
 * Each mouse click on this object's collider flips its Renderer between shown and hidden.
 */
using UnityEngine;

public class DisableRendererOnMouseDown : MonoBehaviour {
    private void OnMouseDown()
    {
        GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
    }
}
