/*
 * On the first trigger entry, sinks the target object two units down over two seconds, moving it
 * once per physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OffShoreHideCube : MonoBehaviour
{
    public GameObject target;
    bool hasMoved;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        // hasMoved makes this one-shot; later trigger entries from any collider do nothing.
        if (!hasMoved)
        {
            hasMoved = true;
            StartCoroutine(StartMoveDown());
        }
    }

    IEnumerator StartMoveDown()
    {
        float time = 0;
        // The start point is captured once, so any other movement of target during the sink is
        // overwritten each step.
        Vector3 start = target.transform.position;
        Vector3 end = start + new Vector3(0, -2, 0);
        while (true)
        {
            time += Time.deltaTime;
            // time / 2 is the fraction of the two-second move; Lerp clamps it, so the last step
            // lands exactly on end, e.g. time 2.02 gives t = 1.
            Vector3 newPos = Vector3.Lerp(start, end, time / 2);
            target.transform.position = newPos;
            if (time >= 2)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
