using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tile of the CommonPlayerControl levels: like BasicCube, it tracks four edge midpoints of its
/// top face (square) or slanted face (triangle), which CommonPlayerControl links to its neighbours.
/// </summary>
public class CommonBasicCube : MonoBehaviour
{
    public CommonPlayerControl commonPlayerControl;
    public List<CommonEdgeNode> edgeNodeList;

    public bool isOnPath; //代表在当前路径上
    public bool isTriangle;//方形块和等腰直角三角形块。代表二者中的哪个
    public bool isBlocked; //正上方有其它块压着，不能走

    private Vector2 faceCenter2D;
    private bool hasFaceCenter2D;

    public void SetPlayer(CommonPlayerControl player)
    {
        commonPlayerControl = player;
    }

    /// <summary>
    /// Built once and kept, so the links set by initPath stay between calls.
    /// </summary>
    public List<CommonEdgeNode> getEdgeNodeList()
    {
        if (edgeNodeList == null)
        {
            edgeNodeList = buildEdgeNodeList();
        }
        return edgeNodeList;
    }

    /// <summary>
    /// Builds the nodes again from the current transform, dropping every link.
    /// </summary>
    public void OnCubeTransformChange()
    {
        edgeNodeList = buildEdgeNodeList();
    }

    /// <summary>
    /// The same points, in the same order (-x, +z, +x, -z), as BasicCube's.
    /// </summary>
    private List<CommonEdgeNode> buildEdgeNodeList()
    {
        Vector3[] positions =
        {
            transform.position + (isTriangle ? new Vector3(-0.5f, -0.5f, 0) : new Vector3(-0.5f, 0.5f, 0)),
            transform.position + (isTriangle ? new Vector3(0, 0, 0.5f) : new Vector3(0, 0.5f, 0.5f)),
            transform.position + new Vector3(0.5f, 0.5f, 0),
            transform.position + (isTriangle ? new Vector3(0, 0, -0.5f) : new Vector3(0, 0.5f, -0.5f)),
        };
        List<CommonEdgeNode> nodes = new List<CommonEdgeNode>();
        for (int i = 0; i < positions.Length; i++)
        {
            CommonEdgeNode node = new CommonEdgeNode();
            node.belongCube = this;
            node.position = positions[i];
            nodes.Add(node);
        }
        return nodes;
    }

    /// <summary>
    /// A square's walkable face is 0.5 above its pivot; a triangle's slope passes through the
    /// pivot.
    /// </summary>
    public Vector3 getFaceCenter()
    {
        if (isTriangle)
        {
            return transform.position;
        }

        return transform.position + new Vector3(0f, 0.5f, 0f);
    }

    /// <summary>
    /// The face centre on screen, as Camera.main projects it, kept until resetFaceCenter2D.
    /// </summary>
    public Vector2 getFaceCenter2D()
    {
        if (!hasFaceCenter2D)
        {
            faceCenter2D = Camera.main.WorldToScreenPoint(getFaceCenter());
            hasFaceCenter2D = true;
        }
        return faceCenter2D;
    }

    public void resetFaceCenter2D()
    {
        hasFaceCenter2D = false;
    }

    public void GoToCurrentCube()
    {
        commonPlayerControl.WalkToDest(gameObject);
    }

    private void OnMouseUpAsButton()
    {
        GoToCurrentCube();
    }
}
