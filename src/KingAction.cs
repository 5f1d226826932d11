using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KingAction : MonoBehaviour
{
    public CameraAction cameraAction;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (shouldUp)
        {
            // At 0.5 units per second, reaching 1 unit takes about 2 s. The last frame can go
            // slightly past.
            if (upDistance < MAX_UP)
            {
                upDistance += Time.deltaTime * upSpeed;
                transform.Translate(Vector3.up * Time.deltaTime * upSpeed);
            }
            else
            {
                shouldUp = false;
            }
        }
    }

    public void WaveTruncheon()
    {
        GetComponent<Animation>().Play("guowang2");
    }

    bool shouldUp = false;
    bool isTriggered = false;
    float upDistance = 0;
    float upSpeed = 0.5f;
    float MAX_UP = 1f;
    /// <summary>
    /// Only the object named "公主" starts the rise, once, after a 2 s wait. The camera is told at
    /// once to move up 1 unit.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Equals("公主"))
        {
            if (!isTriggered)
            {
                isTriggered = true;
                StartCoroutine(KingUp());
                cameraAction.MoveUpDistance(1f);
            }
        }
    }
    IEnumerator KingUp()
    {
        yield return new WaitForSeconds(2f);
        shouldUp = true;
    }
}
