/*
 * On a button press, re-parents an object found by name under this step, waits half a second, and
 * then lowers the step one unit over one second. It finishes by calling OnCubeTransformChange on
 * its CommonBasicCube.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StepOnMoveDown : MonoBehaviour, TriggerButtonReceiver
{

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnBtnPressed(GameObject btn)
    {
        GameObject.Find("公主").transform.parent = transform;              //把公主设置成楼梯的子物体
        StartCoroutine(MoveDown());
    }

    IEnumerator MoveDown()
    {
        yield return new WaitForSeconds(0.5f);

        Vector3 startPos = transform.position;
        Vector3 endPos = transform.position + Vector3.down;

        float time = 0;

        while (true)
        {
            time += Time.deltaTime ;
            // Lerp clamps time to 1, so the last frame lands exactly one unit below the start.
            Vector3 now = Vector3.Lerp(startPos, endPos, time);
            transform.position = now;

            if (time >= 1f)
            {
                GetComponent<CommonBasicCube>().OnCubeTransformChange();
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }
}
