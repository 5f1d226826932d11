/*
 * Turns a tile click into a route for the player. WalkToDest relinks all RoadCube-tagged tiles
 * through initPath, which tries every pair with getConnectPoint. It then searches those links
 * depth-first in stepToTarget and hands the tile list to PlayerControl.startWalk. Links are
 * written into the cached EdgeNode objects of each BasicCube, so the search sees exactly the
 * latest initPath result. Tiles join where edge points coincide in world space, or as jump points
 * where they overlap within 4 pixels on the Camera.main screen, so links depend on the current
 * camera view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{
    public GameObject tipMask;
    public GameObject instructions; //介绍文字
    public GameObject player;
    PlayerControl playerControl;
    [HideInInspector]
    public GameObject startCube;
    [HideInInspector] 
    public GameObject destCube;

    AudioSource _audioSource;

    AudioSource _moonBtnClickAudioSource;

    // The tiles on the chain stepToTarget is searching now.
    HashSet<BasicCube> searchingCubes = new HashSet<BasicCube>();
    
    // Start is called before the first frame update
    void Start()
    {
        playerControl = player.GetComponent<PlayerControl>();

        
        // Plays once for each walk request.
        _audioSource = gameObject.AddComponent<AudioSource>();
        AudioClip walkAudioClip = Resources.Load<AudioClip>("audios/点击移动声音");
        _audioSource.volume = 0.6f;
        _audioSource.loop = false;
        _audioSource.clip = walkAudioClip;
        
        
        _moonBtnClickAudioSource = gameObject.AddComponent<AudioSource>();
        AudioClip _moonBtnClickAudioSourceClip = Resources.Load<AudioClip>("audios/icon点击");
        _moonBtnClickAudioSource.loop = false;
        _moonBtnClickAudioSource.clip = _moonBtnClickAudioSourceClip;
    }

    public void PlayMoonBtnClickAudio()
    {
        _moonBtnClickAudioSource.Play();
    }
    

    /// <summary>
    /// Relinks all tiles and clears every isOnPath flag, then marks only the route found. Returns
    /// just [start] when start equals dest or when no route exists.
    /// </summary>
    List<BasicCube> SetPathForPlayer()
    {
        initPath();
        GameObject[] roadCubes = GameObject.FindGameObjectsWithTag("RoadCube");
        foreach (GameObject cube in roadCubes)
        {
            BasicCube tmpCube = cube.GetComponent<BasicCube>();
            tmpCube.isOnPath = false;
        }

        BasicCube startC = startCube.GetComponent<BasicCube>();
        BasicCube destC = destCube.GetComponent<BasicCube>();

        List<BasicCube> path = stepToTarget(null, startC, destC);
        for (int i = 0; i < path.Count; i++)
        {
            path[i].isOnPath = true;
        }
        return path;
    }
    
    
    public void WalkToDest(GameObject destCube)
    {
        // The sound plays even when no walk follows.
        _audioSource.Play();
        this.destCube = destCube;
        startCube = playerControl.GetCurrentCube();
        Debug.Log("走到的那块是："+startCube.name);
        List<BasicCube> path = SetPathForPlayer();
        // A single-entry list means the player is already there or the destination is unreachable,
        // so no walk starts.
        if (path.Count > 1)
        {
            playerControl.startWalk(path);
        }
    }
    
    /// <summary>
    /// Returns fromCube followed by the shortest route found from it; the caller knows destCube was
    /// reached only if it is the last entry. The node leading straight back to beforeEdge is
    /// skipped, and searchingCubes blocks tiles already on the current chain, so every simple route
    /// is tried. Example with A linked to B linked to C and dest C: the call for A appends B's
    /// result [B, C] and returns [A, B, C].
    /// </summary>
    List<BasicCube> stepToTarget(EdgeNode beforeEdge, BasicCube fromCube, BasicCube destCube)
    {
        List<BasicCube> path = new List<BasicCube>();
        path.Add(fromCube);
        if (fromCube == destCube)
        {
            return path;
        }
        
        List<EdgeNode> edgeNodeList = fromCube.getEdgeNodeList();
        List<BasicCube> shortestPath = null;
        searchingCubes.Add(fromCube);
        for (int i=0; i < edgeNodeList.Count; i++)
        {
            // A tile already on the chain being searched is not entered again, so loops of tiles
            // end and the shortest route is still found.
            if (edgeNodeList[i].isConnected && edgeNodeList[i].connectEdge != beforeEdge
                && !searchingCubes.Contains(edgeNodeList[i].connectEdge.belongCube))
            {
                List<BasicCube> tmpPath = stepToTarget(edgeNodeList[i], edgeNodeList[i].connectEdge.belongCube, destCube);
                if (tmpPath[tmpPath.Count - 1] == destCube)//找到了
                {
                    // Because the length test is strict, the first route found wins when lengths
                    // are equal.
                    if (shortestPath == null)
                    {
                        shortestPath = tmpPath;    
                    }
                    else if (shortestPath.Count > tmpPath.Count)
                    {
                        shortestPath = tmpPath;
                    }
                }
            }
        }
        // Removed before returning so the tile can be reached again along other branches.
        searchingCubes.Remove(fromCube);
        if (shortestPath != null)
        {
            for (int k = 0; k < shortestPath.Count; k++)
            {
                path.Add(shortestPath[k]);
            }
        }
        

        return path;
    }
    
    /// <summary>
    /// Links are reset on every node except isHard ones, which keep their current link. Each
    /// unordered pair is then tried once (j &gt; i); this is enough because getConnectPoint writes
    /// both ends of a link.
    /// </summary>
    public void initPath()
    {
        GameObject[] tiles = GameObject.FindGameObjectsWithTag("RoadCube");

        for (int i = 0; i < tiles.Length; i++)
        {
            GameObject cube = tiles[i];
            List<EdgeNode> edgeNodeList = cube.GetComponent<BasicCube>().getEdgeNodeList();
            for (int j = 0; j < edgeNodeList.Count; j++)
            {
                if (!edgeNodeList[j].isHard)
                {
                    edgeNodeList[j].isConnected = false;
                    edgeNodeList[j].connectEdge = null;
                }
            }
        }

        Gizmos.color = Color.green;

        for (int i = 0; i < tiles.Length; i++)
        {
            GameObject curCube = tiles[i];
            if (i < tiles.Length - 1)
            {
                for (int j = i + 1; j < tiles.Length; j++)
                {
                    GameObject matchCube = tiles[j];
                    BasicCube cube1 = curCube.GetComponent<BasicCube>();
                    BasicCube cube2 = matchCube.GetComponent<BasicCube>();
                    getConnectPoint(cube1, cube2, tiles);
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
    }

    
    /// <summary>
    /// Links at most one node pair between the two tiles and returns their positions, or a zero
    /// first point when none links. hasUpCube is set when another tile's standing point is higher
    /// than curCube's and lies within 4 screen pixels of it. In that case, jump links are not tried
    /// from curCube. Nodes are relinked even if an earlier pair linked them, so the last pair
    /// processed wins.
    /// </summary>
    Vector3[] getConnectPoint(BasicCube curCube, BasicCube matchCube, GameObject[] tiles)
    {
        //当前cube有的edge点
        List<EdgeNode> myEdgeList= curCube.getEdgeNodeList();
        //curCube对面匹配的cube有的edge点
        List<EdgeNode> matchEdgeList = matchCube.getEdgeNodeList();
        //当前cube的中心点
        Vector3 cubeFaceCenter = curCube.getFaceCenter();

        bool hasUpCube = false;
        for (int k = 0; k < tiles.Length; k++)
        {
            Vector3 otherCubeCenter = tiles[k].GetComponent<BasicCube>().getFaceCenter();
            if (otherCubeCenter.y > cubeFaceCenter.y)
            {
                Vector2 centerPos = Camera.main.WorldToScreenPoint(otherCubeCenter);
                Vector2 pos = Camera.main.WorldToScreenPoint(cubeFaceCenter);
                if (Vector2.Distance(centerPos, pos) <= 4)
                {
                    hasUpCube = true;
                    break;
                }
            }
        }
        
        
        Vector3[] points = new Vector3[2];
        for(int i=0;i<myEdgeList.Count;i++)
        {
           Vector3 myEdge = myEdgeList[i].position;
           Vector2 myEdgePos = Camera.main.WorldToScreenPoint(myEdge);
           
           Vector3 matchEdge = Vector3.zero;
           EdgeNode targetNode = null;
           bool isJumpPoint = false;
           for (int j = 0; j < matchEdgeList.Count; j++)
           {
               Vector3 tmpEdge = matchEdgeList[j].position;
               // A world distance under 0.1 means the two edge points coincide, which is an
               // ordinary step.
               if (Vector3.Distance(myEdge, tmpEdge) < 0.1f)
               {
                   matchEdge = tmpEdge;
                   targetNode = matchEdgeList[j];
                   break;
               }
               else if (!hasUpCube)
               {
                   Vector2 tmpPos = Camera.main.WorldToScreenPoint(tmpEdge);
                   float diffDis = Vector2.Distance(myEdgePos, tmpPos);

                   if (diffDis <= 4)//一定的屏幕距离内，认为是瞬移点
                   {
                       matchEdge = tmpEdge;
                       targetNode = matchEdgeList[j];
                       isJumpPoint = true;
                       break;
                   }
               }
           }
           if (targetNode != null)//找到配对点了。
           {
               bool canConnect = true;
               if (isJumpPoint)
               {//瞬移点需要额外是不是有其它块，导致不符合瞬移的规则
                    // The jump is refused when any other tile, compared by name, has its standing
                    // point within 4 pixels of matchCube's on screen.
                    bool needCheckMatchCubeOnly = false;
                    for (int m = 0; m < tiles.Length; m++)
                    {
                        BasicCube checkCube = tiles[m].GetComponent<BasicCube>();
                        string checkCubeName = checkCube.name;
                        if (!checkCubeName.Equals(matchCube.name))
                        {
                            Debug.Log("==@@==检查是否有重叠的cube: " + matchCube.name);
                            Vector2 checkPos = Camera.main.WorldToScreenPoint(checkCube.getFaceCenter());
                            Vector2 matchPos = Camera.main.WorldToScreenPoint(matchCube.getFaceCenter());
                            float diff = Vector2.Distance(checkPos, matchPos);
                            Debug.Log(matchCube.name + "和" + checkCubeName + "的距离==@@===delta= = " + diff);
                            if (diff <= 4)
                            {
                                needCheckMatchCubeOnly = true;
                                Debug.Log("找到啦:" + curCube.name + ", target=" + matchCube.name + ", 重叠的是" + checkCubeName);
                                if (matchCube.name.Equals(checkCubeName))
                                {
                                    Debug.Log("找到相等，跳过" + curCube.name + ", target=" + matchCube.name + ", 重叠的是" + checkCubeName);    
                                }
                                else
                                {
                                    Debug.Log("找到了，结束" + curCube.name + ", target=" + matchCube.name + ", 重叠的是" + checkCubeName);
                                    break;        
                                }
                            }
                        }
                    }
                    if (needCheckMatchCubeOnly)
                    {
                        canConnect = false;
                    }    
               }
               if (canConnect)
               {
                   points[0] = myEdge;
                   points[1] = matchEdge;
                   
                   // Both ends are written so the link can be searched from either tile, and so
                   // PlayerControl can reach the entry node from the exit node.
                   myEdgeList[i].isConnected = true;
                   myEdgeList[i].connectEdge = targetNode;
                   myEdgeList[i].isJumpPoint = isJumpPoint;

                   if (isJumpPoint)
                   {
                       Debug.Log("@@==检查到了jump" + curCube.name + "[" + i + "]");
                   }

                   targetNode.isJumpPoint = isJumpPoint;
                   targetNode.isConnected = true;
                   targetNode.connectEdge = myEdgeList[i];
               
                   // Returns on the first pair that links; the remaining nodes of curCube are not
                   // tried against matchCube.
                   return points;
               }
           }
        }
        points[0] = Vector3.zero;
        
        return points;
    }


    // Update is called once per frame
    void Update()
    {
    }
    
    #region 开始游戏
    /// <summary>
    /// Hides the intro frame found by name, plays the click sound and shows tipMask if it is
    /// assigned.
    /// </summary>
    public void StartGame()
    {
        //点击开始游戏
        GameObject bgFrame = GameObject.Find("章节介绍");
        bgFrame.GetComponent<HideDiban>().StartHide();
        _moonBtnClickAudioSource.Play();
        
        if (tipMask != null)
        {
            tipMask.SetActive(true);
        }
    }

    public void ExitGame()
    {
        Debug.Log("点击退出了===");
        SceneManager.LoadScene("mitu Q00");
    }
    #endregion
}
