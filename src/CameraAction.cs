using System.Collections;
using UnityEngine;

/// <summary>
/// On the main camera: follows the end stone as it is carried away, ends the scene, and rises when
/// the king does.
/// </summary>
public class CameraAction : MonoBehaviour
{
    public GameObject targetObject;
    public bool moveWithTarget;
    public GameObject mask;

    private GameObject followedObject;
    private Vector3 offset;
    private float upSpeed = 0.5f;

    void LateUpdate()
    {
        if (targetObject != null && moveWithTarget)
        {
            // The offset is taken when following begins, so the camera keeps its view of the stone.
            if (followedObject != targetObject)
            {
                followedObject = targetObject;
                offset = transform.position - targetObject.transform.position;
            }
            transform.position = targetObject.transform.position + offset;
        }
    }

    public void ShowDismissScene()
    {
        StartCoroutine(DismissLater());
    }

    IEnumerator DismissLater()
    {
        yield return new WaitForSeconds(2f);
        mask.GetComponent<Animation>().Play("EndScene");
    }

    public void MoveUpDistance(float distance)
    {
        StartCoroutine(MoveUp(distance));
    }

    IEnumerator MoveUp(float distance)
    {
        float moved = 0;
        while (moved < distance)
        {
            float step = Mathf.Min(upSpeed * Time.deltaTime, distance - moved);
            transform.Translate(Vector3.up * step, Space.World);
            moved += step;
            yield return null;
        }
    }
}
