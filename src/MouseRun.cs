using UnityEngine;

public class MouseRun : MonoBehaviour
{
    public GameObject zhi;
    public BasicCube targetObj;
    private float speed = 1f;
    private bool startRun;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void StartRun()
    {
        startRun = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (startRun)
        {
            // Stops within 0.5 units of the face center; it moves along its own forward axis, so
            // it must already face the target.
            if (Vector3.Distance(transform.position, targetObj.getFaceCenter()) > 0.5f)
            {
                transform.Translate(Vector3.forward * speed * Time.deltaTime);
            }
        }
    }
}
