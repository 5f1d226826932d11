using UnityEngine;

/// <summary>
/// Replaces the MeshFilter's mesh with a 1x1 quad in the local x/y plane from the origin. It needs
/// a MeshFilter on the same object.
/// </summary>
public class HalfCube : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        //基本数据
        Vector3[] vertices = new Vector3[] {
        new Vector3(0,0,0),
        new Vector3(0,1,0),
        new Vector3(1,1,0),
        new Vector3(1,0,0),
        };

        // Each corner takes the matching texture corner, so the whole texture covers the quad
        // once.
        Vector2[] uv = new Vector2[] {
        new Vector2(0,0),
        new Vector2(0,1),
        new Vector2(1,1),
        new Vector2(1,0),
        };

        //自己根据顶点取三角形
        int[] triangles = new int[] {
                0,2,1,
                0,3,2
        };

        //外在表现形式,在哪渲染
        Mesh mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;

        //1.给mesh顶点数据
        mesh.vertices = vertices;
        //2.给mesh设置uv数据          -- 纹理坐标
        mesh.uv = uv;
        //3.给mesh设置三角形索引数据
        mesh.triangles = triangles;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
