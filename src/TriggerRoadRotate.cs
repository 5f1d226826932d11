/*
 * Rotates targetRotateObj once a collider in this trigger stands within 0.05 of the X and Z of the
 * CommonBasicCube on this GameObject. It stops that collider's CommonPlayerControl walk, then over
 * two seconds moves the target's Euler angles from their value at Start to rotateEulerAngles. At
 * the end it calls OnCubeTransformChange on every CommonBasicCube under the target. isStopped
 * limits this to a single run.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 所有的路面旋转，要添加路面的顶面坐标
/// </summary>
public class TriggerRoadRotate : MonoBehaviour
{
    //需要旋转的目标对象
    private CommonBasicCube cube;

    /// <summary>
    /// Set when the rotation starts and never cleared, so the road turns only once.
    /// </summary>
    private bool isStopped=false;

    public GameObject targetRotateObj;

    //旋转最大角度
    public Vector3 rotateEulerAngles;

    // Use this for initialization
    private Vector3 initAngles;
    void Start()
    {
        cube = this.GetComponent<CommonBasicCube>();
        // Starting angles are captured once, so the rotation always begins from the pose the
        // object had at Start.
        initAngles = targetRotateObj.transform.rotation.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerStay(Collider other)
    {

        Debug.Log("===OnTriggerStay===OnTriggerStay+isStopped=" + isStopped);
        //只有载体和目标监视对象相等时执行

        if (!isStopped)
        {
            Debug.Log("===OnTriggerStay===OnTriggerStay+" + other.transform.position.x + ", ==" + cube.transform.position.x + ", z=" + other.transform.position.z + "， z=" + cube.transform.position.z);

            //顶面的方格的触发器
            if (IsFloatEquals(other.transform.position.x, cube.transform.position.x) && IsFloatEquals(other.transform.position.z, cube.transform.position.z))
            {
                //在这个方格的脚下

                //让主角先立正
                other.GetComponent<CommonPlayerControl>().StopWalk();
                isStopped = true;

                //路面开始旋转
                StartCoroutine(StartRotate());

            }

        }

    }

    IEnumerator StartRotate()
    {
         
        //以两秒钟为周期
        float time = 0.0f;

        while (true)
        {
            time += Time.deltaTime;
            // Lerp clamps t to 1, so the last frame lands exactly on rotateEulerAngles. Angles are
            // blended per component, e.g. going from y=350 to y=10 turns through 340 degrees, not
            // 20.
            Vector3 pos = Vector3.Lerp(initAngles, rotateEulerAngles, time / 2f);
            targetRotateObj.transform.rotation = Quaternion.Euler(pos.x, pos.y, pos.z);

            if (time >= 2f)
            {
                //该旋转体方格必须重置
                CommonBasicCube[] cubes = targetRotateObj.GetComponentsInChildren<CommonBasicCube>();
                foreach (CommonBasicCube cube in cubes)
                {
                    // The child cubes have moved with the target, so each is told its transform
                    // changed.
                    cube.OnCubeTransformChange();
                }

                break;
            }


            yield return new WaitForFixedUpdate();

        }
    }

    private bool IsFloatEquals(float f1, float f2)
    {
        // X and Z count as equal when they differ by at most 0.05.
        if (Mathf.Abs(f1 - f2) <= 0.05) return true;
        return false;
    }

    Vector3 upDelta = new Vector3(0, 0.55f, 0);
}
