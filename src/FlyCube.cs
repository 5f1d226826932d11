/*
 * Drives a platform that a button first lifts to a start point. It then carries whatever sits
 * centred on it along a chain of path points, optionally dragging the main camera and other
 * objects along. OnBtnPressed starts FlyUpToRoad, and state 0 then lets OnTriggerStay start
 * FlyToDestiny, which sets state 1 so the flight cannot start twice. OnReachDest sets state to -1
 * or back to 0, and each stop is reported to CommonBasicCube. Every movement step runs in a
 * coroutine that yields on WaitForFixedUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyCube : MonoBehaviour, TriggerButtonReceiver
{
    public float speed = 3f;
    public float deltaMoveDistance;

    /// <summary>
    /// 0 waits for a rider, 1 is flying, and -1 means finished for good.
    /// </summary>
    private int state = 0;
    //目标路径
    public GameObject[] pathPoints;
    private int pathIndex = 0;

    public bool canReuse = false;

    public GameObject firstFlyTarget;

    public bool cameraFollow = true;
    public GameObject[] syncFlyObjects;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 点击按钮后启动的方法,用于机械首次升起
    /// </summary>
    public void OnBtnPressed(GameObject btn)
    {
        StartCoroutine(FlyUpToRoad());
    }
    IEnumerator FlyUpToRoad()
    {
        // The direction is fixed once at the start. The climb ends only when the platform's height
        // passes the target's height, after which it snaps onto the target.
        Vector3 direct = (this.firstFlyTarget.transform.position - transform.position).normalized;
        while (true)
        {
            transform.Translate(direct * 4f * Time.deltaTime);
            if (transform.position.y > this.firstFlyTarget.transform.position.y)
            {
                transform.position = this.firstFlyTarget.transform.position;
                state = 0;
                GetComponent<CommonBasicCube>().OnCubeTransformChange();
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(state == 0)
        {
            Debug.Log("On Trigger Stay=="+Mathf.Abs(other.transform.position.x - this.transform.position.x) + "," + Mathf.Abs(other.transform.position.z - this.transform.position.z));
            // Uses exact float equality on x and z, so the rider's centre must sit exactly over
            // the platform's centre.
            if (other.transform.position.x == this.transform.position.x && other.transform.position.z == this.transform.position.z)
            {
                state = 1;
                StartCoroutine(FlyToDestiny());
            }
        }
    }
    IEnumerator FlyToDestiny()
    {
        // pathIndex resumes where it was left, which is 0 at the start or after a reuse.
        Vector3 destPosVector3 = pathPoints[pathIndex].transform.position;
        Vector3 direction = (destPosVector3 - transform.position).normalized;
        while (true)
        {
            Debug.Log("移动==" + (direction * speed * Time.deltaTime));
            Vector3 dMove = direction * speed * Time.deltaTime;

            transform.Translate(dMove);

            if (cameraFollow)
            {
                Camera.main.transform.Translate(dMove, Space.World);
                for (int i = 0; i < syncFlyObjects.Length; i++)
                {
                    syncFlyObjects[i].transform.Translate(dMove, Space.World);
                }
            }
            // Within 0.1 of a point the platform snaps onto it and turns toward the next one. One
            // step, speed × deltaTime, must stay under 0.1 or a point can be passed over; at speed
            // 3 and 0.02 s a step is 0.06.
            if (Vector3.Distance(transform.position, destPosVector3) < 0.1f)
            {
                transform.position = destPosVector3;
                if (pathIndex < pathPoints.Length - 1)
                {
                    pathIndex++;
                    destPosVector3 = pathPoints[pathIndex].transform.position;
                    direction = (destPosVector3 - transform.position).normalized;
                }
                else
                {
                    OnReachDest();
                    break;
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// 到达目的地后的处理
    /// </summary>
    void OnReachDest()
    {
        this.GetComponent<CommonBasicCube>().OnCubeTransformChange();
        // Only a reusable platform goes back to 0 and can carry a rider again, from its first
        // path point.
        if (!canReuse)
        {
            state = -1;
        }
        else
        {
            state = 0;
            pathIndex = 0;
        }
        // A deltaMoveDistance of 0 means the view is not shifted after arrival.
        if (deltaMoveDistance != 0)
        {
            StartCoroutine(MoveDelta());
        }
    }

    /// <summary>
    /// 视角转移
    /// </summary>
    IEnumerator MoveDelta()
    {
        float moveDistance = 0;
        while (true)
        {
            // moveDistance grows with the sign of deltaMoveDistance, so one comparison for each
            // sign detects the end. For example, 2 at speed 3 takes about 0.67 s, and the last
            // step may overshoot.
            moveDistance += (deltaMoveDistance > 0 ? 1 : -1) * speed * Time.deltaTime;
            Vector3   dMove = new Vector3(0, (deltaMoveDistance > 0 ? 1 : -1) * speed * Time.deltaTime, 0);
            Camera.main.transform.Translate(dMove);
            for (int i = 0; i < syncFlyObjects.Length; i++)
            {
                syncFlyObjects[i].transform.Translate(dMove);
            }
            if ((deltaMoveDistance > 0 && moveDistance > deltaMoveDistance) || (deltaMoveDistance < 0 && moveDistance < deltaMoveDistance))
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
