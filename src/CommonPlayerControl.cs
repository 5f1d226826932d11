/*
 * Moves a player figure across road cubes tagged "RoadCube". It links those cubes into a graph,
 * searches for the shortest chain of cubes to a chosen destination, and animates the walk one
 * waypoint at a time. Each walk request calls SetPathForPlayer, which runs initPath to rebuild
 * every edge link and stepToTarget to search. Then startWalk or WalkToNextCube flattens the chain
 * into pathVector and restarts the UpdatePosition coroutine. walkIndex, pathVector,
 * jumpPointArray, cubeList and moveThread are shared by the walk builders, the coroutine, StopWalk
 * and OnPathChange, and a walkIndex of -1 means idle. Trigger handlers parent the player to a
 * moving stone, spawn a ball aimed at an end point, or hand the player to the camera follower.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CommonPlayerControl : MonoBehaviour
{
    public GameObject magicCube;
    public GameObject moonBallPrefab;

    /// <summary>
    /// The first source loops the footstep clip while walking; the second plays once per WalkToDest
    /// request, so both can sound together.
    /// </summary>
    private AudioSource _audioSource, _clickRoadAudioSource;

    /// <summary>
    /// Travel in world units per second; UpdatePosition multiplies it by Time.deltaTime on each
    /// pass.
    /// </summary>
    private float speed = 2.0f;

    /// <summary>
    /// Index into pathVector of the waypoint being walked to, or -1 when no walk is running.
    /// </summary>
    private int walkIndex = -1;

    /// <summary>
    /// Waypoints of the current walk. Each cube's face center is followed, except for the last
    /// cube, by its own linking edge point and then the next cube's linking edge point. Example:
    /// cubes A, B, C give [A center, A edge, B edge, B center, B edge, C edge, C center], which is
    /// 3n-2 points for n cubes.
    /// </summary>
    private List<Vector3> pathVector;
    /// <summary>
    /// Parallel to pathVector: false at face centers; at edge points it holds the link's
    /// isJumpPoint flag.
    /// </summary>
    private List<bool> jumpPointArray;
    public GameObject currentCube;
    public GameObject initDestCube;

    private GameObject destCube;
    private GameObject nextCube;
    private CommonBasicCube nextCubeScript;
    private GameObject tempCube;

    private CommonBasicCube currentBasicCube;
    private Vector3 nextPosition;
    /// <summary>
    /// Height of the player's pivot above a face center. It is added when placing the player and
    /// subtracted before comparing the position with waypoints.
    /// </summary>
    private Vector3 upDelta = new Vector3(0, 0.55f, 0);
    /// <summary>
    /// Vertical dead zone on triangle cubes: the player climbs or descends only while the next
    /// waypoint is more than 0.01 above or below.
    /// </summary>
    private float detectPostionValue = 0.01f;
    private List<CommonBasicCube> cubeList;
    /// <summary>
    /// Facing used by the arrival test. UpdatePosition resets it to zero when a walk starts, so the
    /// first waypoint counts as reached at once.
    /// </summary>
    private Vector3 playerDirection = Vector3.forward;
    private Animation stoneMoveAnim;
    private GameObject stone;
    private Animator animator;
    private CommonEndPoint endPoint;
    /// <summary>
    /// The running UpdatePosition instance, kept so it can be stopped when a new walk starts or
    /// when the walk ends.
    /// </summary>
    private IEnumerator moveThread;
    public bool cameraFollow = false;

    private Text placeCubeBtnTxt;

    // The cubes on the chain stepToTarget is searching now.
    private HashSet<CommonBasicCube> searchingCubes = new HashSet<CommonBasicCube>();

    void Start()
    {
        animator = GetComponent<Animator>();
        // Snaps the player onto the starting cube's face before any walk begins.
        transform.position = currentCube.GetComponent<CommonBasicCube>().getFaceCenter() + upDelta;

        currentBasicCube = currentCube.GetComponent<CommonBasicCube>();
        // Registers this controller with every road cube that has no controller yet; cubes that
        // are already bound keep theirs.
        GameObject[] roadCubes = GameObject.FindGameObjectsWithTag("RoadCube");
        foreach (GameObject cube in roadCubes)
        {
            CommonBasicCube bCube = cube.GetComponent<CommonBasicCube>();
            if (bCube != null && bCube.commonPlayerControl == null)
            {
                bCube.SetPlayer(this);
            }
        }
        if (initDestCube != null)
        {
            // The first walk waits half a second; InitWalk is looked up by name and walks to
            // initDestCube.
            Invoke("InitWalk", 0.5f);
        }
        Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
        Debug.Log("Render length=" + renderers.Length);

        _audioSource = this.gameObject.AddComponent<AudioSource>();
        AudioClip walkAudioClip = Resources.Load<AudioClip>("audios/奔跑");
        _audioSource.loop = true;
        _audioSource.clip = walkAudioClip;

        _clickRoadAudioSource = this.gameObject.AddComponent<AudioSource>();
        AudioClip clickAudioClip = Resources.Load<AudioClip>("audios/点击移动声音");
        _clickRoadAudioSource.volume = 0.6f;
        _clickRoadAudioSource.loop = false;
        _clickRoadAudioSource.clip = clickAudioClip;

        // The label is found by object name and stays null if no such object exists; CreateACube
        // writes to it.
        if (GameObject.Find("显示魔方Text") != null) {
             placeCubeBtnTxt = GameObject.Find("显示魔方Text").GetComponent<Text>();
        }

        
    }

    public void StopWalk()
    {
        Debug.Log("OnTriggerStay stopped");
        // Acts only during a walk, when moveThread is set. Animator state 0 is idle and state 1 is
        // walking.
        if (walkIndex != -1)
        {
            walkIndex = -1;
            cubeList = null;
            animator.SetInteger("state", 0);
            _audioSource.Stop();

            StopCoroutine(moveThread);
            moveThread = null;
        }
    }

    private void walkLater()
    {
        WalkToDest(initDestCube);
    }

    /// <summary>
    /// If a walk is running and any changed cube shares a name with a cube on the current chain,
    /// the graph is rebuilt and a new path from currentBasicCube to the same destCube replaces the
    /// walk. Otherwise the walk continues untouched.
    /// </summary>
    public void OnPathChange(CommonBasicCube[] changedCubes)
    {
        if (walkIndex != -1)
        {
            bool isNeedReRun = false;
            for (int j = 0; j < changedCubes.Length; j++)
            {
                CommonBasicCube cube = changedCubes[j];
                for (int i = 0; i < cubeList.Count; i++)
                {
                    if (cubeList[i].name.Equals(cube.name))
                    {
                        isNeedReRun = true;
                        break;
                    }
                }
            }
            if (isNeedReRun)
            {
                List<CommonBasicCube> path = SetPathForPlayer();
                startWalk(path);
            }
        }
    }

    public GameObject GetCurrentCube() {
        return this.currentCube;
    }

    /// <summary>
    /// path[0] must be the cube the player stands on. An unreachable destination yields a one-cube
    /// chain, so pathVector holds one point and UpdatePosition ends the walk at once on that cube's
    /// center.
    /// </summary>
    public void startWalk(List<CommonBasicCube> path)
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
        for (int i = 0; i < path.Count; i++)
        {
            pathVector.Add(path[i].getFaceCenter());
            jumpPointArray.Add(false);
            if (i < path.Count - 1)
            {
                List<CommonEdgeNode> edgeNodeList = path[i].getEdgeNodeList();

                for (int j = 0; j < edgeNodeList.Count; j++)
                {
                    // Finds the edge of path[i] that is linked to path[i+1] and appends the pair
                    // in walking order: own edge first, then the neighbor's edge.
                    if ((edgeNodeList[j].isConnected
                        && edgeNodeList[j].connectEdge.belongCube == path[i + 1]))
                    {
                        pathVector.Add(edgeNodeList[j].position);
                        pathVector.Add(edgeNodeList[j].connectEdge.position);
                        jumpPointArray.Add(edgeNodeList[j].isJumpPoint);
                        jumpPointArray.Add(edgeNodeList[j].connectEdge.isJumpPoint);
                        break;
                    }
                }
            }
        }
        nextPosition = pathVector[walkIndex];
        // Stops the previous walk's coroutine so that only the new one moves the player.
        if (moveThread != null)
        {
            StopCoroutine(moveThread);
        }
        moveThread = UpdatePosition();
        StartCoroutine(moveThread);
    }

    /// <summary>
    /// Runs once per physics step. Each pass either moves toward nextPosition or, on arrival,
    /// advances walkIndex, updates the current cube, handles jump links, checks the next cube and
    /// turns.
    /// </summary>
    private IEnumerator UpdatePosition()
    {
        playerDirection = Vector3.zero;
         while (true)
        {
            if (walkIndex != -1)
            {
                // Compared at floor level, because the pivot sits upDelta above the walked face.
                Vector3 currentPos = this.transform.position - upDelta;
                bool isNotArrived = false;
                // Arrival is judged only along the axis of travel: the waypoint is not reached
                // while the player is still short of it in the facing direction. While
                // playerDirection is zero, no branch matches, so the waypoint counts as reached.
                if (playerDirection == Vector3.left && currentPos.x > nextPosition.x)
                {
                    isNotArrived = true;
                }
                else if (playerDirection == Vector3.right && currentPos.x < nextPosition.x)
                {
                    isNotArrived = true;
                }
                else if (playerDirection == Vector3.forward && currentPos.z < nextPosition.z)
                {
                    isNotArrived = true;
                }
                else if (playerDirection == Vector3.back && currentPos.z > nextPosition.z)
                {
                    isNotArrived = true;
                }

                if (isNotArrived)
                {
                    // Translate works in local space, so forward means the facing chosen at the
                    // last turn; y is added only on slopes.
                    Vector3 step = Vector3.forward;
                    // This equals ceil((walkIndex+1)/3) - 1. walkIndex 0, 1 and 2 give cube 0, and
                    // 3, 4 and 5 give cube 1, so the leg into B's center uses B's triangle flag.
                    int cubeIndex = (walkIndex + 1) / 3 + ((walkIndex + 1) % 3 == 0 ? 0 : 1) - 1;
                    if (cubeList[cubeIndex].isTriangle)
                    {
                        float diff = nextPosition.y - currentPos.y;
                        if (diff > detectPostionValue)
                        {
                            step.y = 1;
                        }
                        else if (diff < -detectPostionValue)
                        {
                            step.y = -1;
                        }
                    }
                    // Example: at speed 2 and a 0.02 s step, the player moves 0.04 units per pass.
                    Vector3 dir = step * speed * Time.deltaTime;
                    transform.Translate(dir);
                }
                else
                {
                    // The last waypoint is reached, so the walk ends on the final cube's center,
                    // which becomes currentCube.
                    if (walkIndex == pathVector.Count - 1)
                    {
                        walkIndex = -1;

                        this.currentCube = cubeList[cubeList.Count - 1].gameObject;
                      
                        cubeList = null;
                        animator.SetInteger("state", 0);
                        _audioSource.Stop();
                        // Snapping removes any overshoot from the last step.
                        transform.position = pathVector[pathVector.Count - 1] + upDelta;
                        StopCoroutine(moveThread);
                        moveThread = null;
                    }
                    else
                    {
                        // True when the reached waypoint is a face center, at index 0, 3, 6 and so
                        // on.
                        bool isForwardCube = walkIndex % 3 == 0;
                        int cubeIndex = (walkIndex + 1) / 3 + ((walkIndex + 1) % 3 == 0 ? 0 : 1) - 1;
                        // Reaching a center makes that cube current, while reaching either edge
                        // point already counts as standing on the next cube. The final cube is
                        // left to the end branch.
                        if (cubeIndex < cubeList.Count - 1)
                        {
                            if (isForwardCube)
                            {
                                currentBasicCube = cubeList[cubeIndex];
                                this.currentCube = cubeList[cubeIndex].gameObject;
                            }
                            else
                            {
                                currentBasicCube = cubeList[cubeIndex + 1];
                                this.currentCube = cubeList[cubeIndex + 1].gameObject;
                            }
                        }

                        //越过一个间隔
                       
                        if (jumpPointArray[walkIndex])
                        {
                           
                            // A jump link skips walking the gap. The player is placed straight on
                            // the neighbor's edge point and then heads for that cube's center.
                            // Both edges of a link carry the same flag, so this fires at the own
                            // edge point.
                            walkIndex++;
                            transform.position = pathVector[walkIndex] + upDelta;

                        }

                        walkIndex++;
                        nextPosition = pathVector[walkIndex];
                        if (isForwardCube)
                        {
                            int nextCubeIndex = cubeIndex + 1;
                            if (nextCubeIndex < cubeList.Count)
                            {
                                CommonBasicCube nextCube = cubeList[nextCubeIndex];
                                // walkIndex now points at the own edge point, so two waypoints
                                // ahead is the next cube's center.
                                Vector3 nextSecPosition = pathVector[walkIndex + 2];
                                // That center must exactly equal the cube's position for a
                                // triangle, or its position plus 0.5 up otherwise. If it doesn't,
                                // the walk stops on the current center and break ends the
                                // coroutine.
                                if (!((nextCube.isTriangle && nextSecPosition.Equals(nextCube.transform.position))
                                    || (!nextCube.isTriangle && nextSecPosition.Equals(nextCube.transform.position + new Vector3(0, 0.5f, 0)))))
                                {
                                    currentBasicCube = cubeList[cubeIndex];
                                    this.currentCube = cubeList[cubeIndex].gameObject;
                                    cubeList = null;
                                    animator.SetInteger("state", 0);
                                    _audioSource.Stop();
                                    transform.position = pathVector[walkIndex - 1] + upDelta;
                                    walkIndex = -1;
                                    StopCoroutine(moveThread);
                                    moveThread = null;
                                    break;
                                }
                            }
                        }


                        // Turns happen only at face centers. The leg from a center to its edge
                        // point sets the facing, testing falling z first, then falling x, rising x
                        // and rising z.
                        Vector3 currentPosition = pathVector[walkIndex - 1];
                        if (isForwardCube)
                        {
                            bool isChanged = false;
                            if (nextPosition.z - currentPosition.z < 0 && playerDirection != Vector3.back)
                            {
                                transform.rotation = Quaternion.Euler(0, 180, 0);
                                playerDirection = Vector3.back;
                                isChanged = true;
                               
                            }
                            else if (nextPosition.x - currentPosition.x < 0 && playerDirection != Vector3.left)
                            {
                                transform.rotation = Quaternion.Euler(0, -90, 0);
                                playerDirection = Vector3.left;
                                isChanged = true;
                              
                            }
                            else if (nextPosition.x - currentPosition.x > 0 && playerDirection != Vector3.right)
                            {
                                transform.rotation = Quaternion.Euler(0, 90, 0);
                                playerDirection = Vector3.right;
                                isChanged = true;
                                
                            }
                            else if (nextPosition.z - currentPosition.z > 0 && playerDirection != Vector3.forward)
                            {
                                transform.rotation = Quaternion.Euler(0, 0, 0);
                                playerDirection = Vector3.forward;
                                isChanged = true;
                               
                            }
                            if (isChanged)
                            {
                                // After a turn the player is put back on the exact center so the
                                // new leg starts from there.
                                transform.position = currentPosition + upDelta;
                            }

                        }
                    }
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name.Equals("终点石块"))
        {
           
            //停靠在rock上
            this.transform.SetParent(other.transform);
            // The coroutine waits before it reads stone and stoneMoveAnim, so assigning them after
            // starting it still takes effect.
            StartCoroutine(MoveLater());
            stone = other.gameObject;
            stoneMoveAnim = other.GetComponent<Animation>();
        }
        else if (other.name.Equals("章节结束点"))
        {
            endPoint = other.GetComponent<CommonEndPoint>();
            StartCoroutine(ShowPowder());
        }
        else if (other.name.StartsWith("CameraFollowPoint"))
        {
            // Trigger points whose names start with this prefix hand the player to the camera's
            // follow script.
            Camera.main.GetComponent<CameraFollowAction>().OnTriggerTarget(gameObject);
        }
    }

    public void EndOnPoint(GameObject other)
    {
        // Does the same as touching the end-point trigger, for a given object.
        endPoint = other.GetComponent<CommonEndPoint>();
        StartCoroutine(ShowPowder());
    }
    /// <summary>
    /// endPoint must be set before this starts. After one second a ball is spawned half a unit
    /// along world z from the player, parented to it, and aimed at the end point's bindTarget.
    /// </summary>
    IEnumerator ShowPowder()
    {
        yield return new WaitForSeconds(1f);
        Vector3 startPos=transform.position;
        startPos += new Vector3(0, 0, 0.5f);
        GameObject moonBall = Instantiate(moonBallPrefab, startPos, Quaternion.identity);
        moonBall.transform.SetParent(gameObject.transform);
        moonBall.GetComponent<CommonBall>().targetObj = endPoint.bindTarget;
    }
    /// <summary>
    /// After half a second, plays the stone's animation and sets the main camera to follow the
    /// stone.
    /// </summary>
    IEnumerator MoveLater()
    {
        yield return new WaitForSeconds(0.5f);
        stoneMoveAnim.Play();
        CameraAction cameraScript = Camera.main.GetComponent<CameraAction>();
        cameraScript.targetObject = stone;
       
        cameraScript.moveWithTarget = true;
        cameraScript.ShowDismissScene();
    }
    IEnumerator Timer()
    {
        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// Rebuilds the links, clears isOnPath on every road cube, searches from currentBasicCube to
    /// destCube and marks the found cubes isOnPath. destCube must already be set.
    /// </summary>
    private List<CommonBasicCube> SetPathForPlayer()
    {
        initPath();
        GameObject[] roadCubes = GameObject.FindGameObjectsWithTag("RoadCube");
        foreach (GameObject cube in roadCubes)
        {
            CommonBasicCube bCube = cube.GetComponent<CommonBasicCube>();
            if (bCube.commonPlayerControl == null)
            {
                bCube.SetPlayer(this);
            }
            bCube.isOnPath = false;
        }


        CommonBasicCube startCube = currentBasicCube.GetComponent<CommonBasicCube>();
        CommonBasicCube endCube = destCube.GetComponent<CommonBasicCube>();
        // searchingCubes is empty here, since every stepToTarget call removes the cube it added.
        List<CommonBasicCube> path = stepToTarget(null, startCube, endCube);
        for (int i = 0; i < path.Count; i++)
        {
            path[i].isOnPath = true;
        }
        return path;

    }

    /// <summary>
    /// Called through Invoke by name from Start and TransmitTo, so the method name must stay as it
    /// is.
    /// </summary>
    public void  InitWalk()
    {
          

        this.destCube = initDestCube;
        List<CommonBasicCube> path = SetPathForPlayer();
        startWalk(path);
    }

    /// <summary>
    /// Places the player on startPoint, registers controllers the way Start does, and 0.2 s later
    /// walks to outPoint.
    /// </summary>
    public void TransmitTo(GameObject startPoint,GameObject outPoint)
    {
        this.currentCube = startPoint;
        this.initDestCube = outPoint;
        transform.position = currentCube.GetComponent<CommonBasicCube>().getFaceCenter() + upDelta;
        currentBasicCube = currentCube.GetComponent<CommonBasicCube>();
        GameObject[] roadCubes = GameObject.FindGameObjectsWithTag("RoadCube");
        foreach (GameObject cube in roadCubes)
        {
            CommonBasicCube bCube = cube.GetComponent<CommonBasicCube>();
            if (bCube != null && bCube.commonPlayerControl == null)
            {
                bCube.SetPlayer(this);
            }
        }
        Invoke("InitWalk", 0.2f);
     }

    public void WalkToDest(GameObject destCube)
    {
        // A click on the cube the player already stands on is ignored; any other click replaces a
        // running walk.
        if (this.currentCube == destCube)
        {
            return;
        }
        _clickRoadAudioSource.Play();
        this.destCube = destCube;
        List<CommonBasicCube> path = SetPathForPlayer();
        startWalk(path);
    }

    /// <summary>
    /// Moves a single cube along the shortest path to destCube. Nothing happens when the player is
    /// already there or the destination is unreachable, because the path then has one cube.
    /// </summary>
    public void FindNextCube()
    {
        List<CommonBasicCube> path = SetPathForPlayer();
        if (path.Count > 1)
        {
            nextCubeScript = path[1];
            nextCube = nextCubeScript.gameObject;
            WalkToNextCube();
        }
    }

    private void WalkToNextCube()
    {
        //currentCube上单步运动
        animator.SetInteger("state", 1);
        if (!_audioSource.isPlaying)
        {
            _audioSource.Play();
        }
        walkIndex = 0;

        pathVector = new List<Vector3>();
        jumpPointArray = new List<bool>();
        List<CommonBasicCube> path = new List<CommonBasicCube>();
        path.Add(currentBasicCube);
        path.Add(nextCubeScript);
        // Same waypoint build as startWalk for a two-cube chain, giving 4 waypoints: current
        // center, two edge points, next center.
        for (int i = 0; i < path.Count; i++)
        {
            pathVector.Add(path[i].getFaceCenter());
            jumpPointArray.Add(false);
            if (i < path.Count - 1)
            {
                List<CommonEdgeNode> edgeNodeList = path[i].getEdgeNodeList();

                for (int j = 0; j < edgeNodeList.Count; j++)
                {
                    if ((edgeNodeList[j].isConnected
                        && edgeNodeList[j].connectEdge.belongCube == path[i + 1]))
                    {
                        pathVector.Add(edgeNodeList[j].position);
                        pathVector.Add(edgeNodeList[j].connectEdge.position);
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

    /// <summary>
    /// Depth-first search that returns the shortest chain of cubes from fromCube to destCube. It
    /// does not enter a cube already on the chain being searched, so loops of cubes end; the
    /// cost grows exponentially with the number of links. If there is no route, the result ends on
    /// a cube other than destCube, and callers still walk it.
    /// </summary>
    private List<CommonBasicCube> stepToTarget(CommonEdgeNode beforeEdge, CommonBasicCube fromCube, CommonBasicCube destCube)
    {
        // The result always starts with fromCube, and the best child chain is appended after it.
        List<CommonBasicCube> pathList = new List<CommonBasicCube>();
        pathList.Add(fromCube);
        if (fromCube == destCube)
        {
            return pathList;
        }
        List<CommonEdgeNode> edgeList = fromCube.getEdgeNodeList();
        List<CommonBasicCube> matchPathList = null;
        // Marked before recursing so deeper calls can't step back onto this cube, and removed at
        // the end so sibling branches may pass through it.
        searchingCubes.Add(fromCube);
        for (int i = 0; i < edgeList.Count; i++)
        {
            // An edge is followed only if it is linked, is not the edge just arrived through, and
            // does not lead to a cube already on the current chain.
            if (edgeList[i].isConnected == true && edgeList[i].connectEdge != beforeEdge
                && !searchingCubes.Contains(edgeList[i].connectEdge.belongCube))
            {
                List<CommonBasicCube> result = stepToTarget(edgeList[i], edgeList[i].connectEdge.belongCube, destCube);
                // A child chain counts only if it ends on destCube; a dead end returns a chain
                // ending on the child itself.
                if (result[result.Count - 1] == destCube)  //达到终点
                {
                    if (matchPathList == null)
                    {
                        matchPathList = result;
                    }
                    else
                    {
                        // Only a strictly shorter chain replaces the match, so among equal lengths
                        // the first edge in list order wins. Example: with links A-B, B-C and A-C,
                        // the B branch gives [B, C] and the C branch gives [C], so the result is
                        // [A, C].
                        if (matchPathList.Count > result.Count)
                        {
                            matchPathList = result;
                        }
                    }
                }
            }
        }
        searchingCubes.Remove(fromCube);
        // With no match, only [fromCube] is returned.
        if (matchPathList != null)
        {
            for (int i = 0; i < matchPathList.Count; i++)
            {
                pathList.Add(matchPathList[i]);
            }
        }
        return pathList;
    }

    /// <summary>
    /// Rebuilds the whole connection graph. All edges are cleared first so that links from earlier
    /// layouts don't remain. Cubes with another cube directly on top are marked blocked, and a pair
    /// is linked only when neither cube is blocked.
    /// </summary>
    public void initPath()
    {
        GameObject[] cubes = GameObject.FindGameObjectsWithTag("RoadCube");
        CommonBasicCube[] basicCubeList = new CommonBasicCube[cubes.Length];
        Vector3[] faceCenterList = new Vector3[cubes.Length];
        Vector2[] faceCenter2DList = new Vector2[cubes.Length];
        for (int i = 0; i < cubes.Length; i++)
        {
            // The first pass resets each cube's blocked flag and every edge link, and records the
            // face centers.
            CommonBasicCube cube = cubes[i].GetComponent<CommonBasicCube>();
            basicCubeList[i] = cube;
            faceCenterList[i] = cube.getFaceCenter();
            faceCenter2DList[i] = cube.getFaceCenter2D();
            cube.isBlocked = false;
            cube.resetFaceCenter2D();
            List<CommonEdgeNode> edgeNodeList = cube.getEdgeNodeList();
            for (int j = 0; j < edgeNodeList.Count; j++)
            {
                edgeNodeList[j].isConnected = false;
                edgeNodeList[j].connectEdge = null;
            }

            // A cube with another cube directly above it gets no links in the second pass.
            if (hasOverLayCube(i, cubes))  //block a road
            {
                cube.isBlocked = true;
            }
        }
        float time1 = Time.realtimeSinceStartup;

        // Each unordered pair of unblocked cubes is tried once (j > i); CalculateConnectPoint sets
        // the link on both sides.
        for (int i = 0; i < basicCubeList.Length; i++)
        {
            CommonBasicCube selfCube = basicCubeList[i];
            if (!selfCube.isBlocked && i < cubes.Length - 1)
            {
                for (int j = i + 1; j < cubes.Length; j++)
                {
                    CommonBasicCube tempCube = basicCubeList[j];
                    if (!tempCube.isBlocked)
                    {
                        CalculateConnectPoint(selfCube, tempCube, basicCubeList, faceCenterList, faceCenter2DList);
                    }
                }
            }
        }
        float time2 = Time.realtimeSinceStartup;
        Debug.Log("CalculateConnectPoint h耗时==" + (time2 - time1));
    }

    void OnDrawGizmos()
    {
    }

    /// <summary>
    /// Links curCube and matchCube through at most one pair of edge nodes and returns the two
    /// points, or zero vectors when none qualifies. Two edges match in world space when they are
    /// closer than 0.1, or as a jump when their screen positions lie within 4 pixels of each other.
    /// </summary>
    private Vector3[] CalculateConnectPoint(CommonBasicCube curCube, CommonBasicCube matchCube, CommonBasicCube[] basicCubeList, Vector3[] faceCenterList, Vector2[] faceCenter2DList)
    {
        List<CommonEdgeNode> edgeNodeList = curCube.getEdgeNodeList();
        List<CommonEdgeNode> matchEdgeNodeList = matchCube.getEdgeNodeList();
        Vector3 curCubeCenter = curCube.getFaceCenter();
        Vector2 curScreenPoint = Camera.main.WorldToScreenPoint(curCubeCenter);
        Vector3[] result = new Vector3[2];

        // If a cube with a higher face center covers curCube's face center on screen, within 4
        // pixels, then jump links from curCube are not tried.
        bool isJumpStatus = false;
        for (int i = 0; i < basicCubeList.Length; i++)
        {
            CommonBasicCube tempCube = basicCubeList[i];
            Vector3 tempCubeCenter = faceCenterList[i];
            if (tempCubeCenter.y > curCubeCenter.y)
            {
                if (Vector2.Distance(tempCube.getFaceCenter2D(), curScreenPoint) <= 4)
                {
                    isJumpStatus = true;
                    break;
                }
            }
        }

        for (int i = 0; i < edgeNodeList.Count; i++)
        {
            Vector3 curNode = edgeNodeList[i].position;
            Vector2 curNodeScreen = Camera.main.WorldToScreenPoint(curNode);
            Vector3 jumpVec3 = Vector3.zero;
            CommonEdgeNode jumpEdgeNode = null;
            bool isMatchJumpPoint = false;
            // matchCube's edges are tried in order and the first that matches either way is used,
            // so an earlier screen match beats a later world match.
            for (int j = 0; j < matchEdgeNodeList.Count; j++)
            {
                Vector3 matchNode = matchEdgeNodeList[j].position;
                if (Vector3.Distance(curNode, matchNode) < 0.1f)
                {
                    jumpVec3 = matchNode;
                    jumpEdgeNode = matchEdgeNodeList[j];
                    break;
                }
                else
                {
                    if (!isJumpStatus)
                    {
                        Vector2 matchNodeScreen = Camera.main.WorldToScreenPoint(matchNode);
                        if (Vector2.Distance(curNodeScreen, matchNodeScreen) <= 4)
                        {
                            jumpVec3 = matchNode;
                            jumpEdgeNode = matchEdgeNodeList[j];
                            isMatchJumpPoint = true;
                            break;
                        }
                    }
                }
            }
            
            if (jumpEdgeNode != null)
            {
                bool isOnTopCube = true;
                // A jump link is refused if any other cube's face center lies within 4 pixels of
                // matchCube's on screen. The scan stops at the first such cube, and the next own
                // edge is then tried.
                if (isMatchJumpPoint)
                {
                    bool shift = false;
                    for (int k = 0; k < basicCubeList.Length; k++)
                    {
                        CommonBasicCube tempCube = basicCubeList[k];
                        string tempCubeName = tempCube.name;
                        if (!tempCubeName.Equals(matchCube.name))
                        {
                            Vector2 tempScreenPoint = Camera.main.WorldToScreenPoint(tempCube.getFaceCenter());
                            Vector2 matchScreenPoint = Camera.main.WorldToScreenPoint(matchCube.getFaceCenter());
                            if (Vector2.Distance(tempScreenPoint, matchScreenPoint) <= 4)
                            {
                                shift = true;
                                //优选最相邻的方块
                                if (!matchCube.name.Equals(tempCubeName))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (shift)
                    {
                        isOnTopCube = false;
                    }
                }
                if (isOnTopCube)
                {
                    // Both edges point at each other and carry the same jump flag, which startWalk
                    // copies into jumpPointArray.
                    result[0] = curNode;
                    result[1] = jumpVec3;
                    edgeNodeList[i].isConnected = true;
                    edgeNodeList[i].connectEdge = jumpEdgeNode;
                    edgeNodeList[i].isJumpPoint = isMatchJumpPoint;

                    jumpEdgeNode.isJumpPoint = isMatchJumpPoint;
                    jumpEdgeNode.isConnected = true;
                    jumpEdgeNode.connectEdge = edgeNodeList[i];
                    return result;
                }
            }
        }
        // No edge pair qualified, and result[1] stays zero as well.
        result[0] = Vector3.zero;
        return result;
    }

    /// <summary>
    /// True when another tile has the same x and z within 0.01 and sits one unit higher, within
    /// 0.01. Example: a tile at (2, 1, 3) blocks the tile at (2, 0, 3), but a tile at (2, 2, 3)
    /// does not.
    /// </summary>
    private bool hasOverLayCube(int targetIndex, GameObject[] tiles)
    {
        Vector3 pos = tiles[targetIndex].transform.position;
        for (int i = 0; i < tiles.Length; i++)
        {
            if (i != targetIndex)
            {
                Vector3 tempPos = tiles[i].transform.position;
                if (IsFloatEquals(tempPos.x, pos.x)
                    && IsFloatEquals(tempPos.z, pos.z)
                    && IsFloatEquals(tempPos.y - 1, pos.y))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The tolerance here is 0.01, tighter than the 0.1 in CommonUtil.IsFloatEquals.
    /// </summary>
    private bool IsFloatEquals(float f1, float f2)
    {
        if (Mathf.Abs(f1 - f2) <= 0.01)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Toggles a placeable cube. The first call spawns magicCube one unit ahead in the facing
    /// direction, one unit up from a full cube or level with a triangle. The next call destroys it
    /// unless the player stands on it, and Unity's null check on a destroyed object lets a later
    /// call spawn it again.
    /// </summary>
    public void CreateACube()
    {
        if (this.tempCube == null)
        {
            this.placeCubeBtnTxt.text = "收回";

            Vector3 temp_pos = currentCube.transform.position + (currentBasicCube.isTriangle ? Vector3.zero : Vector3.up) + playerDirection;
            this.tempCube = GameObject.Instantiate(magicCube, temp_pos, Quaternion.identity);
            this.tempCube.GetComponent<CommonBasicCube>().commonPlayerControl = this;
        }
        else {

            if (this.currentCube != tempCube)
            {
                this.placeCubeBtnTxt.text = "放置";
                Destroy(tempCube);
            }
         }


    }
}
