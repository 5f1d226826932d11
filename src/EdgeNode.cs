/*
 * Holds one BasicCube edge point, its position, linked node and link flags.
 */
using UnityEngine;

public class EdgeNode
{
    public BasicCube belongCube;
    public Vector3 position;
    public bool isConnected;
    public EdgeNode connectEdge;
    public bool isHard; //例如梯形定死路径能走的块，不参与路径匹配，主要是为了必须匹配成这个路才能走
    public bool isJumpPoint;
}
