using UnityEngine;

/* rotates around the z axis on drag moves and updates the child cubes */
public class RotateListener : MonoBehaviour,DragMoveListener {
    /// <summary>
    /// Each unit of drag distance turns unitAngle degrees, so a distance of 2 at 45 gives 90.
    /// </summary>
    public float unitAngle = 45;public void OnDragMove(float distance){
        Debug.Log("========move distance = "+distance);
        transform.Rotate(new Vector3(0,0,distance*unitAngle),Space.World);
        // Child cubes refresh after every step, not only at the end.
        for(int i=0;i<cubes.Length;i++){
            cubes[i].OnCubeTransformChange();
        }
    }
    private CommonBasicCube[] cubes;
    // Use this for initialization
    void Start () {
        cubes = GetComponentsInChildren<CommonBasicCube>();
    }
    // Update is called once per frame
    void Update () {
		
	}
}
