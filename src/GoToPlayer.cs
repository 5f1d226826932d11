/*
 * Flies this object into the player while it spins and shrinks, then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoToPlayer : MonoBehaviour
{
    public GameObject player;
    // Use this for initialization
    void Start()
    {

    }

    public void Go()
    {
        StartCoroutine(Begin());
    }
    IEnumerator Begin()
    {
        // The start and end points are captured once, so the object heads for where the player was
        // when Go was called. Over 2 s, position and scale are interpolated by time/2 while the
        // object spins at 100°/s about world Y; at 1 s it is halfway along and halfway to scale
        // 0.1. Destroy at time ≥ 2 also ends the loop.
        Vector3 startPos = this.transform.position;
        Vector3 destPost = player.transform.position;
        Vector3 beginScale = this.transform.localScale;
        Vector3 destScale = new Vector3(0.1f, 0.1f, 0.1f);

        float time = 0f;
        while (true)
        {
            time += Time.deltaTime;
            Vector3 newPosition = Vector3.Lerp(startPos, destPost, time / 2f);
            this.transform.position = newPosition;

            this.transform.Rotate(new Vector3(0f, Time.deltaTime * 100f, 0f), Space.World);
            Vector3 newScale = Vector3.Lerp(beginScale, destScale, time / 2f);

            this.transform.localScale = newScale;

            if(time >= 2f)
            {
                Destroy(this.gameObject);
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
