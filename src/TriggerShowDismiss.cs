/*
 * Shows targetObj and enables this object's BoxCollider only when OnRotate reports exactly
 * showWithAngle; any other angle hides and disables both.
 */
using UnityEngine;

public class TriggerShowDismiss : MonoBehaviour,OnRotateEndListener
{
    //显示和隐藏的目标对象
    public GameObject targetObj;

    //当某次旋转后触发
    public float showWithAngle;

    //这个是动态变换的
    public void OnRotate(float angles)
    {
        Debug.Log("angles============"+angles);
        // Exact float comparison: 89.9999 does not match 90.
        if (angles == showWithAngle)
        {
            targetObj.SetActive(true);
            this.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            targetObj.SetActive(false);
            this.GetComponent<BoxCollider>().enabled = false;
        }


    }


    // Use this for initialization
    void Start () {

	}

    // Update is called once per frame
    void Update()
    {

    }
}
