/*
 * Moves the player figure along a tile route. startWalk expands the BasicCube list into points
 * (each tile's standing point plus the exit and entry edge points between neighbours) with a
 * parallel list of jump flags. It then starts the UpdatePosition coroutine, which walks point by
 * point, turns at tile centres, teleports across jump links and tells the optional touch and
 * rotate controllers the current tile. currentCube is read by GameLogic as the start of the next
 * route. PlayerPrefs flags carry pickup and return state across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    private AudioSource _audioSource;
    private AudioSource _getPowderAudioSource;
    
    public GameObject moonBallPrefab;
    public List<Vector3> pathVector;
    List<bool> jumpPointArray;
    public GameObject currentCube;
    public GameObject zhangjie;
    BasicCube currentBasicCube;
    /// <summary>
    /// World units per second along the facing direction.
    /// </summary>
    private float speed = 2; //move speed
    /// <summary>
    /// Index of the current target in pathVector; -1 means idle, and UpdatePosition then does
    /// nothing.
    /// </summary>
    int walkIndex = -1;

    /// <summary>
    /// The figure stands 0.2 above the standing point; this offset is subtracted again before
    /// comparing positions.
    /// </summary>
    private Vector3 upDelta = new Vector3(0f, 0.2f, 0f);
    /// <summary>
    /// Height differences at or below this add no vertical movement.
    /// </summary>
    private float detectPostionValue = 0.01f;

    /// <summary>
    /// Only the four axis directions are ever stored here, and the passed-target test in
    /// UpdatePosition depends on that.
    /// </summary>
    private Vector3 playerDirection = Vector3.forward; //The player Direction At Beginning
    Vector3 nextPosition;//The position we need to get next.
    List<BasicCube> cubeList;
    
    
    Animation stoneMoveAnim;
    GameObject stone;
    GameObject walkTo;
    

    Animator animator; //animation controller
    
    
    EndPoint endPoint;
    
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        

        // When arriving with the flag set in that scene, the figure starts on a fixed named tile
        // facing back, and half a second later walks to another named tile.
        if (PlayerPrefs.GetInt("isFromMishi") == 1 && SceneManager.GetActiveScene().name.Equals("mitu Q2"))
        {
           currentCube = GameObject.Find("Cube (20)");
           Invoke("HideDoor", 1.0f);
           transform.rotation = Quaternion.Euler(0, 180, 0);
           playerDirection = Vector3.back;
           zhangjie.SetActive(false);
           
           walkTo = GameObject.Find("Cube (8)");
        }
        else
        {
            if (zhangjie != null)
            {
                zhangjie.SetActive(true);    
            }
            
        }
        
        
        // Runs after the branch so the figure is placed on whichever currentCube was chosen.
        transform.position = currentCube.GetComponent<BasicCube>().getFaceCenter() + upDelta;
        currentBasicCube = currentCube.GetComponent<BasicCube>();

        if (walkTo != null)
        {
            Invoke("walkLater", 0.5f);
        }

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        Debug.Log("Render length=" + renderers.Length);
        
        // Without the pickup flag, every renderer is tinted light grey through its own material
        // instance.
        if (PlayerPrefs.GetInt("hasPowder") == 0)
        {
            Color grayColor = new Color(0.8f, 0.8f, 0.8f);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material.SetColor("_Color", grayColor);
            }
        }
        
        _audioSource = gameObject.AddComponent<AudioSource>();
        AudioClip walkAudioClip = Resources.Load<AudioClip>("audios/奔跑");
        _audioSource.loop = true;
        _audioSource.clip = walkAudioClip;
        
        _getPowderAudioSource = gameObject.AddComponent<AudioSource>();
        AudioClip getPowderAudioClip = Resources.Load<AudioClip>("audios/获得月光之力-减弱");
        _getPowderAudioSource.loop = false;
        _getPowderAudioSource.clip = getPowderAudioClip;
    }

    /// <summary>
    /// Uses the GameLogic on this same object, then clears the flag so the next load starts
    /// normally.
    /// </summary>
    void walkLater()
    {
        GetComponent<GameLogic>().WalkToDest(walkTo);
        
        PlayerPrefs.SetInt("isFromMishi", 0);
        PlayerPrefs.Save();
    }

    void HideDoor()
    {
        Destroy(GameObject.Find("传送门"));
    }

    public GameObject GetCurrentCube()
    {
        return currentCube;
    }

    /// <summary>
    /// Replaces any walk in progress: the old coroutine is stopped and the new one starts from
    /// index 0.
    /// </summary>
    public void startWalk(List<BasicCube> path)
    {
        animator.SetInteger("state", 1);
        if (!_audioSource.isPlaying) 
        {
            _audioSource.Play();
        }

        cubeList = path;
        walkIndex = 0;
        pathVector = new List<Vector3>();
        jumpPointArray = new List<bool>();
        
        // Points follow a stride of three per tile: centre, exit edge, next tile's entry edge,
        // ending with the last centre. For example, 3 tiles give 7 points with centres at indices
        // 0, 3 and 6. jumpPointArray holds false for centres and each edge node's isJumpPoint for
        // the others.
        for(int i=0;i<path.Count;i++) 
        {
            pathVector.Add(path[i].getFaceCenter());
            jumpPointArray.Add(false);
            if (i < path.Count - 1)
            {
                List<EdgeNode> edgeNodeList = path[i].getEdgeNodeList();
                for(int j=0;j<edgeNodeList.Count;j++)
                {
                    // Uses the links GameLogic wrote; only the first edge linked to the next tile
                    // is taken.
                    if (edgeNodeList[j].isConnected&&edgeNodeList[j].connectEdge.belongCube==path[i+1])
                    {
                        pathVector.Add(edgeNodeList[j].position);
                        pathVector.Add(edgeNodeList[j].connectEdge.position);
                        if (edgeNodeList[j].isJumpPoint)
                        {
                            Debug.Log("@@=包含瞬移点==");
                        }
                        jumpPointArray.Add(edgeNodeList[j].isJumpPoint);
                        jumpPointArray.Add(edgeNodeList[j].connectEdge.isJumpPoint);
                        break;
                    }
                }
            }
        }
        nextPosition = pathVector[walkIndex];

        if (moveThread != null)
        {
            StopCoroutine(moveThread);
        }
        
        moveThread = UpdatePosition();
        StartCoroutine(moveThread);
    }

    IEnumerator moveThread;

    IEnumerator UpdatePosition()
    {
        while (true)
        {
            Debug.Log("Time.deltaTime==" + Time.deltaTime);
            if (walkIndex != -1)
            {
                
                // Compares at standing height, matching what pathVector holds.
                Vector3 myPos = transform.position - upDelta;
                //move until player reachs target position
                
                bool movePass = false;
                // Stays true while the target still lies ahead on the facing axis. For example,
                // facing left at x 3 with a target at x 1.5, 3 > 1.5, so the figure keeps moving;
                // once it crosses, the else branch advances.
                if (playerDirection == Vector3.left && myPos.x > nextPosition.x)
                {
                    movePass = true;
                }
                else if (playerDirection == Vector3.right && myPos.x < nextPosition.x)
                {
                    movePass = true;
                }
                else if (playerDirection == Vector3.forward && myPos.z < nextPosition.z)
                {
                    movePass = true;
                }
                else if (playerDirection == Vector3.back && myPos.z > nextPosition.z)
                {
                    movePass = true;
                }

                if (movePass)
                {
                    Vector3 direction = Vector3.forward;
                    float deltaY = nextPosition.y - myPos.y;
                    Debug.Log("deltaY========="+deltaY);
                    // Climbs or drops one unit per unit forward, in local space because Translate
                    // defaults to Space.Self.
                    if (deltaY > detectPostionValue)
                    {
                        direction.y = 1f;
                    }
                    else if (deltaY < -detectPostionValue)
                    {
                        direction.y = -1f;
                    }
                    Debug.Log("移动=speed=" + speed + ", time=" + Time.deltaTime + ", distance = " + speed * Time.deltaTime);
                    //move to target position
                    transform.Translate(direction * speed * Time.deltaTime);
                } 
                else //当前cube走完了,切换到下一个cube
                {
                    // At the last point, snap onto it, make the route's final tile current and end
                    // the coroutine.
                    if (walkIndex == pathVector.Count - 1)
                    {
                        walkIndex = -1;
                        //最后一个cube
                        currentCube = cubeList[cubeList.Count-1].gameObject;
                        cubeList = null;
                        animator.SetInteger("state",0);
                        _audioSource.Stop();//let run stop
                        transform.position = nextPosition + upDelta;
                        
                        StopCoroutine(moveThread);
                        moveThread = null;
                    }
                    else
                    {
                        // An index divisible by 3 is a tile centre, the only place where the
                        // figure may turn.
                        bool needRotate = walkIndex % 3 == 0;
                        // Equals walkIndex / 3 rounded down: indices 0, 1 and 2 give 0, and index
                        // 3 gives 1. currentCube then becomes the tile after that one.
                        int cubeIndex = (walkIndex + 1) / 3 + ((walkIndex + 1) % 3 == 0 ? 0 : 1) - 1;
                        
                        Debug.Log("cubeIndex ===="+cubeIndex);
                        
                        if (cubeIndex < cubeList.Count - 1)
                        {
                            currentBasicCube = cubeList[cubeIndex + 1];
                            currentCube = cubeList[cubeIndex + 1].gameObject;
                        }
                        
                        // At a jump exit, the figure is placed on the entry point at once, and the
                        // increment below then targets the next centre.
                        if (jumpPointArray[walkIndex])
                        {
                            walkIndex++;
                            Debug.Log("==@@ ====瞬移了");
                            transform.position = pathVector[walkIndex] + upDelta;
                        }
                        
                        walkIndex++;
                        Debug.Log("切到下一块 ====" + cubeIndex);
                        nextPosition = pathVector[walkIndex];
                        Vector3 lastPosition = pathVector[walkIndex - 1];
                        //turn around player
                        if (needRotate)
                        {
                            // Checks run in the order back, left, right, forward, and the first
                            // match wins. After a turn the figure is snapped to the last point so
                            // it leaves along the new axis.
                            bool needMove = false;
                            if (nextPosition.z - lastPosition.z < 0 && playerDirection != Vector3.back)
                            {
                                transform.rotation = Quaternion.Euler(0, 180, 0);
                                playerDirection = Vector3.back;
                                needMove = true;
                            }
                            else if (nextPosition.x - lastPosition.x < 0 && playerDirection != Vector3.left)
                            {
                                transform.rotation = Quaternion.Euler(0, -90, 0);
                                playerDirection = Vector3.left;
                                needMove = true;
                            }
                            else if (nextPosition.x - lastPosition.x > 0 && playerDirection != Vector3.right)
                            {
                                transform.rotation = Quaternion.Euler(0, 90, 0);
                                playerDirection = Vector3.right;
                                needMove = true;
                            }
                            else if (nextPosition.z - lastPosition.z > 0 && playerDirection != Vector3.forward)
                            {
                                transform.rotation = Quaternion.Euler(0, 0, 0);
                                playerDirection = Vector3.forward;
                                needMove = true;
                            }

                            if (needMove)
                            {
                                transform.position = lastPosition + upDelta;
                            }
                        }   
                    }

                    // Controllers are updated after every point change, not only when the tile
                    // changes.
                    if (touchMoveControl != null)
                    {
                        touchMoveControl.SetDisabled(isOnRotateRoad());    
                    }

                    if (rotateControl != null)
                    {
                        rotateControl.OnPlayerCubeChange(currentCube);    
                    }

                    if (q2rotateControl != null)
                    {
                        q2rotateControl.OnPlayerCubeChange(currentCube);    
                    }
                }
            }
            // Yields once per frame; distance per frame scales with Time.deltaTime.
            yield return null;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Matches on the name prefix; the isFromMishi flag set here is what Start checks after the
        // scene loads.
        if (other.name.StartsWith("moon_ball"))
        {
            GetComponent<Animation>().Play();
            PlayerPrefs.SetInt("hasPowder", 1);
            PlayerPrefs.SetInt("isFromMishi", 1);
            PlayerPrefs.Save();
            
            _getPowderAudioSource.Play();
            //3秒后进入下一个场景
            StartCoroutine(Timer());
        }
        else if (other.name.Equals("终点石块"))
        {
            // Parenting makes the figure ride the stone. stoneMoveAnim is assigned after
            // StartCoroutine, but MoveLater waits half a second before using it.
            transform.SetParent(other.transform);
            StartCoroutine(MoveLater());
            stone = other.gameObject;
            stoneMoveAnim = other.GetComponent<Animation>();
        }
        else if (other.name.Equals("章节结束点"))
        {
            endPoint = other.GetComponent<EndPoint>();
            StartCoroutine(ShowPowder());
        }
    }

    IEnumerator ShowPowder()
    {
        yield return new WaitForSeconds(1f);
        Vector3 ballPos = transform.position;
        ballPos += new Vector3(0.5f, 0, 0);
        // Spawned 0.5 to the right of the figure and aimed at the end point's crystalPoint.
        GameObject ball = Instantiate(moonBallPrefab, ballPos, Quaternion.identity);
        CommonBall commonBall = ball.GetComponent<CommonBall>();
        commonBall.targetObj = endPoint.crystalPoint;
    }

    IEnumerator MoveLater()
    {
        yield return new WaitForSeconds(0.5f);
        stoneMoveAnim.Play();
        CameraAction cameraControl=Camera.main.GetComponent<CameraAction>();
        cameraControl.targetObject = stone;
        cameraControl.moveWithTarget = true;
        cameraControl.ShowDismissScene();
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(3);//让主角先播放动作
        SceneManager.LoadScene("mitu Q2");
    }

    public TouchMove touchMoveControl;
    public RotateAction rotateControl;
    public Q2RotateAction q2rotateControl;
    /// <summary>
    /// True only on the listed tile names; movement uses it to disable touch control there.
    /// </summary>
    public bool isOnRotateRoad()
    {
        if (currentCube.name.Equals("Cube -旋转连接") ||
            currentCube.name.Equals("Cube (61)") ||
            currentCube.name.Equals("Cube (62)") ||
            currentCube.name.Equals("Cube (63)") ||
            currentCube.name.Equals("Cube (64)-hard") ||
            currentCube.name.Equals("Cube (64)-hard (1)")
            )
        {
            return true;
        }

        return false;
    }
}
