/*
 * Represents one walkable tile. It derives four edge points and a standing point from its own
 * transform, turns a click into a walk request for whichever controller it holds, and draws editor
 * markers. getEdgeNodeList builds the edge nodes once and caches them in edgeNodeList, so their
 * positions stay fixed until OnCubeTransformChange rebuilds them. getEdgePoints and OnDrawGizmos
 * use the same offsets but read the live transform. isTriangle switches every offset between the
 * square and triangle layouts.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicCube : MonoBehaviour
{
    public CommonPlayerControl commonPlayerControl;
    /// <summary>
    /// Set in Start by a name lookup and cleared by switchToNewPlayer. While it is non-null, clicks
    /// also go to the GameLogic on that object.
    /// </summary>
    private GameObject game;
    public GameObject pointPrefab;
    public List<EdgeNode> edgeNodeList;
    
    public bool isOnPath; //和路径board竖线相关。代表在当前路径上
    public bool isTriangle;//方形块和等腰直角三角形块。代表二者中的哪个
    
    /// <summary>
    /// The list is built only while edgeNodeList is null, and the same list is returned afterwards,
    /// so link flags that GameLogic writes into these nodes persist between calls. The order is -x
    /// side, +z side, +x side, -z side. For example, a square tile at (2,0,3) gives (1.5,0.5,3),
    /// (2,0.5,3.5), (2.5,0.5,3) and (2,0.5,2.5).
    /// </summary>
    public List<EdgeNode> getEdgeNodeList()
    {
        if (edgeNodeList == null)
        {
            edgeNodeList = new List<EdgeNode>();
            EdgeNode p1 = new EdgeNode();
            p1.belongCube = this;
            EdgeNode p2 = new EdgeNode();
            p2.belongCube = this;
            EdgeNode p3 = new EdgeNode();
            p3.belongCube = this;
            EdgeNode p4 = new EdgeNode();
            p4.belongCube = this;
            
            // For a triangle, the +z and -z points stay at the tile's height, while +x is raised
            // by 0.5 and -x is lowered by 0.5. A square puts all four points at the middle of each
            // top edge.
            Vector3 p1Pos = transform.position + (isTriangle ? new Vector3(0, 0, 0.5f) : new Vector3(0, 0.5f, 0.5f));
            Vector3 p2Pos = transform.position + (isTriangle ? new Vector3(0, 0, -0.5f) : new Vector3(0, 0.5f, -0.5f));
            Vector3 p3Pos = transform.position + (isTriangle ? new Vector3(0.5f, 0.5f, 0) : new Vector3(0.5f, 0.5f, 0));
            Vector3 p4Pos = transform.position + (isTriangle ? new Vector3(-0.5f, -0.5f, 0) : new Vector3(-0.5f, 0.5f, 0));
            p1.position = p4Pos;
            p2.position = p1Pos;
            p3.position = p3Pos;
            p4.position = p2Pos;

            edgeNodeList.Add(p1);
            edgeNodeList.Add(p2);
            edgeNodeList.Add(p3);
            edgeNodeList.Add(p4);
        }
        
        return edgeNodeList;
    }

    /// <summary>
    /// Always discards the cached nodes and builds new ones from the current transform. The new
    /// nodes start unlinked until GameLogic.initPath links them again.
    /// </summary>
    public void OnCubeTransformChange()
    {
        edgeNodeList = new List<EdgeNode>();
        EdgeNode p1 = new EdgeNode();
        p1.belongCube = this;
        EdgeNode p2 = new EdgeNode();
        p2.belongCube = this;
        EdgeNode p3 = new EdgeNode();
        p3.belongCube = this;
        EdgeNode p4 = new EdgeNode();
        p4.belongCube = this;
        
        Vector3 p1Pos = transform.position + (isTriangle ? new Vector3(0, 0, 0.5f) : new Vector3(0, 0.5f, 0.5f));
        Vector3 p2Pos = transform.position + (isTriangle ? new Vector3(0, 0, -0.5f) : new Vector3(0, 0.5f, -0.5f));
        Vector3 p3Pos = transform.position + (isTriangle ? new Vector3(0.5f, 0.5f, 0) : new Vector3(0.5f, 0.5f, 0));
        Vector3 p4Pos = transform.position + (isTriangle ? new Vector3(-0.5f, -0.5f, 0) : new Vector3(-0.5f, 0.5f, 0));
        p1.position = p4Pos;
        p2.position = p1Pos;
        p3.position = p3Pos;
        p4.position = p2Pos;

        edgeNodeList.Add(p1);
        edgeNodeList.Add(p2);
        edgeNodeList.Add(p3);
        edgeNodeList.Add(p4); 
    }
    
    /// <summary>
    /// Both controllers are called if both are set, and the pointer appears even if neither is.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        if (game != null)
        {
            game.GetComponent<GameLogic>().WalkToDest(gameObject);
        }

        if (commonPlayerControl != null)
        {
            commonPlayerControl.WalkToDest(gameObject);
        }
        ShowPointer();
    }

    /// <summary>
    /// Spawns a new pointPrefab instance at the standing point on each call.
    /// </summary>
    private void ShowPointer()
    {
        GameObject pointObj = Instantiate(pointPrefab);
        pointObj.transform.position = getFaceCenter();
    }

    public void switchToNewPlayer(CommonPlayerControl player)
    {
        game = null;
        commonPlayerControl = player;
    }

    public void GoToCurrentCube()
    {
        if (game != null)
        {
            game.GetComponent<GameLogic>().WalkToDest(gameObject);
        }

        if (commonPlayerControl != null)
        {
            commonPlayerControl.WalkToDest(gameObject);
        }

        ShowPointer();
    }

    /// <summary>
    /// Same four points in the same order as getEdgeNodeList, but computed from the current
    /// transform on every call.
    /// </summary>
    public Vector3[] getEdgePoints()
    {
        Vector3[] outputPoints = new Vector3[4];
        
        Vector3 p1 = transform.position + (isTriangle ? new Vector3(0, 0, 0.5f) : new Vector3(0, 0.5f, 0.5f));
        Vector3 p2 = transform.position + (isTriangle ? new Vector3(0, 0, -0.5f) : new Vector3(0, 0.5f, -0.5f));
        Vector3 p3 = transform.position + (isTriangle ? new Vector3(0.5f, 0.5f, 0) : new Vector3(0.5f, 0.5f, 0));
        Vector3 p4 = transform.position + (isTriangle ? new Vector3(-0.5f, -0.5f, 0) : new Vector3(-0.5f, 0.5f, 0));
        outputPoints[0] = p4;
        outputPoints[1] = p1;
        outputPoints[2] = p3;
        outputPoints[3] = p2;
        
        return outputPoints;
    }
    
    /// <summary>
    /// The point a walker stands on: the origin for a triangle, or 0.5 above it (the top face) for
    /// a square.
    /// </summary>
    public Vector3 getFaceCenter()
    {   
        if (isTriangle)
        {
            return transform.position;
        }

        return transform.position + new Vector3(0f, 0.5f, 0f);
    }


    // Start is called before the first frame update
    void Start()
    {
        game = GameObject.Find("公主");
    }

    /// <summary>
    /// Draws a sphere at the standing point, red when GameLogic marked the tile isOnPath and blue
    /// otherwise. Each edge point gets a small cube pulled 0.09 toward the centre and down. Two
    /// lines join opposite edge points, lifted 0.02 above the face.
    /// </summary>
    void OnDrawGizmos()
    {
        float p5Diff = 0.09f;
        float sphereSize = 0.2f;
        Vector3 markSize = new Vector3(0.2f, 0.2f, 0.2f);
        if (isOnPath)
        {
            Gizmos.color = Color.red; 
        }
        else
        {
            Gizmos.color = Color.blue;
        }
        

        Vector3 faceOffset = isTriangle ? Vector3.zero : new Vector3(0, 0.5f, 0);
        Gizmos.DrawSphere(transform.position + faceOffset, sphereSize);
        
        Vector3 p1 = transform.position + (isTriangle ? new Vector3(0, 0, 0.5f) : new Vector3(0, 0.5f, 0.5f));
        Vector3 p2 = transform.position + (isTriangle ? new Vector3(0, 0, -0.5f) : new Vector3(0, 0.5f, -0.5f));
        Vector3 p3 = transform.position + (isTriangle ? new Vector3(0.5f, 0.5f, 0) : new Vector3(0.5f, 0.5f, 0));
        Vector3 p4 = transform.position + (isTriangle ? new Vector3(-0.5f, -0.5f, 0) : new Vector3(-0.5f, 0.5f, 0));

        Vector3 outP1 = p1 + new Vector3(0, -p5Diff, -p5Diff);
        Vector3 outP2 = p2 + new Vector3(0, -p5Diff, p5Diff);
        Vector3 outP3 = p3 + new Vector3(-p5Diff, -p5Diff, 0);
        Vector3 outP4 = p4 + new Vector3(p5Diff, -p5Diff, 0);

        List<Vector3> points = new List<Vector3>();

        points.Add(outP1);
        points.Add(outP2);
        points.Add(outP3);
        points.Add(outP4);
        

        for (int i = 0; i < points.Count; i++)
        {
            Gizmos.DrawCube(points[i], markSize);
        }

        float diff = 0.02f;
        Vector3 diffH = new Vector3(0, diff, 0);
        Gizmos.DrawLine(p1 + diffH, p2 + diffH);
        Gizmos.DrawLine(p3 + diffH, p4 + diffH);

        Gizmos.color = Color.green;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
