/*
 * After a button press, rotates this object by rotateDegree on its Z Euler angle at 40 degrees per
 * second. It then snaps to the exact target and re-enables the child cubes, tagging them RoadCube.
 * Because Start disables those cubes, they stay inactive until the turn ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StairsOnTrigger : MonoBehaviour, TriggerButtonReceiver
{
    float speed = 40f;
    CommonBasicCube[] cubes;
    float initDegree;
    public float rotateDegree = -90;
    public void OnBtnPressed(GameObject btn)
    {  
        Debug.Log("transform.rotation.eulerAngles.z="+transform.rotation.eulerAngles.z);
        StartCoroutine(StartRotate());
    }
    void SetCubeTag()
    {
        for (int i = 0; i < cubes.Length; i++)
        {
            cubes[i].tag = "RoadCube";
            cubes[i].enabled = true;
        }
    }
    IEnumerator StartRotate()
    {
        initDegree = transform.rotation.eulerAngles.z;
        float curRotate = 0;

        while (true)
        {                     
            curRotate += speed * Time.deltaTime;
            // Only the sign of rotateDegree picks the step direction. Its magnitude is used just
            // in the stopping test against curRotate.
            float degree= (rotateDegree > 0 ? 1 : -1) * speed * Time.deltaTime;

            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z+degree);
            if (curRotate >= Mathf.Abs(rotateDegree))
            {
                // Snapping to initDegree plus rotateDegree removes the last frame's overshoot. For
                // example, starting at 0 with -90 ends exactly at -90.
                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, initDegree+rotateDegree);
                SetCubeTag();
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    // Use this for initialization
    void Start()
    {
        cubes = GetComponentsInChildren<CommonBasicCube>();
        for (int i = 0; i < cubes.Length; i++)
        {
            cubes[i].enabled = false;
        }


    }

    // Update is called once per frame
    void Update()
    {
    }
}
