/*
 * On start, looks for a RoadCube exactly one unit below. If there is none, the cube waits 0.5 s,
 * slides down one unit over 0.5 s and then calls CommonBasicCube.OnCubeTransformChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicCubeAction : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        //检查下方是否存在道路方块，不存在则往下移动一格
        Vector3 destVector3 = transform.position + Vector3.down;
        // FindGameObjectsWithTag returns only active objects, so inactive road cubes count as
        // absent.
        GameObject[] roadCubes = GameObject.FindGameObjectsWithTag("RoadCube");
        bool exist = false;
        for (int i = 0; i < roadCubes.Length; i++)
        {
            if (CommonUtil.IsVectorEquals(roadCubes[i].transform.position, destVector3))
            {
                exist = true;
                break;
            }
        }
        if (!exist)
        {
            StartCoroutine(CubeFallAnimate());
        }
    }

    IEnumerator CubeFallAnimate()
    {
        yield return new WaitForSeconds(0.5f);

        Vector3 startPos = transform.position;
        Vector3 endPos = startPos + Vector3.down;
        float time = 0f;

        while (true)
        {
            time += Time.deltaTime;
            // Lerp clamps time/0.5 at 1, so the cube ends exactly at endPos before the change is
            // reported.
            Vector3 newPos = Vector3.Lerp(startPos, endPos, time / 0.5f);
            transform.position = newPos;
            if (time >= 0.5f)
            {
                GetComponent<CommonBasicCube>().OnCubeTransformChange();
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
