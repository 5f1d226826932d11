using UnityEngine;

/// <summary>
/// The chapter-end ball: flies to targetObj and is gone when it enters it.
/// </summary>
public class CommonBall : MonoBehaviour
{
    public GameObject targetObj;

    void Update()
    {
        Vector3 dir = targetObj.transform.position - transform.position;
        transform.Translate(dir.normalized * 6 * Time.deltaTime, Space.World);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == targetObj)
        {
            Destroy(gameObject);
        }
    }
}
