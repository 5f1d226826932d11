/*
 * Raises the child cubes one after another when a button press arrives. Each cube is lifted
 * moveNums units along world up over half a second and then notified through
 * OnCubeTransformChange. Only after that does the next cube start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowHidenRoad : MonoBehaviour, TriggerButtonReceiver
{
    CommonBasicCube[] cubes;
    int index;
    public int moveNums = 1;

	// Use this for initialization
	void Start () {
        cubes = GetComponentsInChildren<CommonBasicCube>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnBtnPressed(GameObject btn)
    {
        StartCoroutine(ShowOneByOne());
    }

    IEnumerator ShowOneByOne()
    {
        int i = 0;

        while (i < cubes.Length)
        {


            Vector3 startPosition = cubes[i].transform.position;
            Vector3 destPosition = Vector3.up * moveNums + startPosition ;
            float time = 0;

            while (true)
            {
                time += Time.deltaTime;
                // time / 0.5f reaches 1 at half a second, and Lerp clamps the fraction, so a final
                // frame that overshoots still lands exactly on destPosition.
                Vector3 now = Vector3.Lerp(startPosition, destPosition, time / 0.5f);

                cubes[i].transform.position = now;
                if (time >= 0.5f)
                {
                    cubes[i].OnCubeTransformChange();
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            ++i;

        }
    }

}
