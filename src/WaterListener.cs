using System.Collections;
using UnityEngine;

public class WaterListener : MonoBehaviour, TriggerButtonReceiver
{

    private GameObject[] objs;

    private Vector3 originPos;

    private bool isPressDown = true;

    private IEnumerator moveThread;

    public void OnBtnPressed(GameObject btn)
    {

        // The pressing button must carry LoopTriggerButton. Its state is re-read on every press,
        // and the move still running is stopped.
        isPressDown = btn.GetComponent<LoopTriggerButton>().IsPressedDown();
        if (moveThread != null)
        {
            StopCoroutine(moveThread);
        }
        moveThread = StartDismiss();
        StartCoroutine(moveThread);

    }

    IEnumerator StartDismiss()
    {
        float time = 0.0f;
        // The tween starts from the current position, so a press during a move goes on from
        // wherever the earlier move left the water.
        Vector3 startPos = this.transform.position;
        Vector3 endPos;

        if (isPressDown)
        {
            //下降
            endPos = originPos - new Vector3(0, 0.4f, 0);
        }
        else
        {
            endPos = originPos;
        }

        yield return new WaitForSeconds(1f);

        //以两秒钟为周期
        while (true)
        {
            time += Time.deltaTime;
            Vector3 pos = Vector3.Lerp(startPos, endPos, time / 2f);
            this.transform.position = pos;

            if (time >= 2f)
            {
                break;
            }


            yield return new WaitForFixedUpdate();

        }
    }


    // Use this for initialization
    void Start()
    {
        originPos = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
