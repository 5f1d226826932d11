/*
 * Slides this object moveNums steps of direction, on a button press or when CallStartMove is
 * called, and then reports the arrival to a listener. A button press passes this object as the
 * listener, so its own OnEnd enables TouchPanelMove on each boat panel. CallStartMove lets another
 * object receive the end callback instead.
 */
using UnityEngine;
using System.Collections;

public class SimpleMoveAction : MonoBehaviour,TriggerButtonReceiver,OnMoveEndListener{
    public int moveNums = 1;
    public float speedScale = 1f;
    public Vector3 direction;
    public GameObject[] boatPanels;
    private Vector3 startPosition;  

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnBtnPressed(GameObject btn)
    {
        StartCoroutine(StartMove(this));
    }

    public void CallStartMove(OnMoveEndListener listener)
    {
        StartCoroutine(StartMove(listener));
    }

    IEnumerator StartMove(OnMoveEndListener listener)
    {
        startPosition = transform.position;

        Vector3 destPosition = direction * moveNums + startPosition;

        float time = 0;


        while (true)
        {
            time += Time.deltaTime;
            // The move lasts moveNums / speedScale seconds. For example, moveNums 2 and speedScale
            // 4 give a fraction of time*4/2, which reaches 1 after 0.5 s.
            Vector3 now = Vector3.Lerp(startPosition, destPosition,(time*speedScale)/moveNums);

            transform.position = now;

            if (time*speedScale >= moveNums)
            {
                if (listener != null)
                {
                    listener.OnEnd(this.gameObject);
                }
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public void OnEnd(GameObject moveObj)
    {
        if (boatPanels != null)
        {
            for (int i = 0; i < boatPanels.Length; i++)
            {
                boatPanels[i].GetComponent<TouchPanelMove>().enabled=true;
            }
        }
    }
}
