/*
 * Carries the player on a moving deck. When a collider enters, the deck disables its trigger,
 * waits one second, turns the player -90 degrees about Y, and parents the player and bindCube to
 * itself. It then moves itself under floatParent and starts a SimpleMoveAction going back 17 steps
 * at speedScale 2. When the move ends, OnEnd moves the player's current cube under destParent to
 * destCube's position, unparents the player onto that cube's face and turns it a further -90
 * degrees.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// 创建一个特殊的角色路面运动逻辑体，专门处理船的来回逻辑
/// 甲板靠近时，载着玩家甲板运动
/// </summary>

public class UserOnBoard : MonoBehaviour, OnMoveEndListener
{
    //运动的父空间
    public GameObject floatParent;

    public GameObject bindCube;

    //到达指定位置 重新设置的父空间
    public GameObject destParent;

    //目标位置的方块
    public GameObject destCube;


    GameObject player;

    // Use this for initialization
    void Start()
    {

       

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // The entering collider becomes the player. Disabling the trigger just after keeps later
        // entries from replacing it.
        player = other.gameObject;

        //1.暂时关闭触发体
        this.GetComponent<BoxCollider>().enabled = false;

        //不一上去就开始走
        StartCoroutine(MoveLater());

    }


    IEnumerator MoveLater()
    {
        yield return new WaitForSeconds(1f);

        //保留主人公行走方向
        //因为头顶对象的关系，一定要注意parent的关系（父子关系做的有问题都会导致界面错误）
        player.transform.Rotate(new Vector3(0, -90, 0), Space.Self);
        player.transform.parent = this.transform;
        bindCube.transform.parent = this.transform;

        //2. 直线向前移动，并且加速
        this.transform.parent = floatParent.transform;
 
        SimpleMoveAction move = this.GetComponent<SimpleMoveAction>();
        move.direction = Vector3.back;
        move.moveNums = 17;
        move.speedScale = 2;

        // Passes this component, which implements OnMoveEndListener and supplies OnEnd.
        move.CallStartMove(this);

    }

    public void OnEnd(GameObject moveObj){


        //取出玩家当前所在的方块，放到目标位置
        GameObject playerCube = player.GetComponent<CommonPlayerControl>().GetCurrentCube();
        playerCube.transform.parent = destParent.transform;
        playerCube.transform.position = destCube.transform.position;
        // The cube is told it moved after both its reparenting and its repositioning.
        playerCube.GetComponent<CommonBasicCube>().OnCubeTransformChange();

        player.transform.parent = null;
        player.transform.position = playerCube.GetComponent<CommonBasicCube>().getFaceCenter() + CommonUtil.upDelta;
        //在放置完成后需要重置font的方向（摆正方向）
        player.transform.Rotate(new Vector3(0, -90, 0), Space.Self);


    }




}
