using UnityEngine;

/// <summary>
/// On the main camera: once told a target, follows it at the offset it had then.
/// </summary>
public class CameraFollowAction : MonoBehaviour
{
    private GameObject target;
    private Vector3 offset;

    public void OnTriggerTarget(GameObject target)
    {
        this.target = target;
        offset = transform.position - target.transform.position;
    }

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.transform.position + offset;
        }
    }
}
