using UnityEngine;

/// <summary>
/// 由玩家触发 
/// </summary>
public class TriggerAction : MonoBehaviour {

    /// <summary>
    /// 默认是游戏主角原地跳动
    /// </summary>
    public  BasicCube bindCube;


    //当玩家紧邻过来的时候，下落这块东西
    public GameObject hideRoad;

    public GameObject roadCube;

    //触发时的声音播放器
    //"audios/石头摩擦_长"
    private AudioSource _audioSource;

    public GameObject game;

	// Use this for initialization
	void Start () {
        _audioSource = gameObject.AddComponent<AudioSource>();
        AudioClip clip = Resources.Load<AudioClip>("audios/石头摩擦_长");
        _audioSource.loop = false;
        _audioSource.clip = clip;
    }
	
	// Update is called once per frame
	void Update () {

	}


    /// <summary>
    /// 当主角站在 方块上面 主动触发
    /// </summary>
    void OnMouseUpAsButton(){

        bindCube.GoToCurrentCube();

    }


    void OnTriggerEnter(Collider other)
    {
        Debug.Log("触发器触发了。");
        //NPC跑过来触发puzzle中的下沉动作
        if (other.name == "公主" )
        {


            //判断有没有经过踩石头游戏
            if(PlayerPrefs.GetInt("hasPowder")==1){
                //触发动画
                if(!hideRoad.activeInHierarchy){

                        // The sink plays only for the object with the shown name. The hasPowder
                        // pref must be 1 and hideRoad must still be inactive.
                        this.GetComponent<Animation>().Play("MoveDown");
                        //触发移动音乐
                        _audioSource.Play();

                }

            }


        }

	}


    /// <summary>
    /// 玩家找到需要找到的珠宝玩法了才会执行的动作
    /// </summary>
    public void ShowRoad(){

        //当是初始状态下，其子物体隐藏（点击打开可见）
        if (!hideRoad.activeInHierarchy)
        {
            // Only the first call reveals the road and rebuilds the path. Later calls find
            // hideRoad active and do nothing.
            hideRoad.SetActive(true);
            roadCube.SetActive(true);
            game.GetComponent<GameLogic>().initPath();
        }

    }

    void OnTriggerExit(Collider other)
    {

    }
}
