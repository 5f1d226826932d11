using UnityEngine;

public class RoadStandbyTrigger : MonoBehaviour {
    public BasicCube bindCube;
	// Use this for initialization
	void Start () {
		
	}
    /* 鼠标点击时被调用 */
    private void OnMouseUpAsButton(){
        // OnMouseUpAsButton fires only when press and release hit the same collider.
        Debug.Log("===Mouse Click==");
        bindCube.GoToCurrentCube();
    }
	// Update is called once per frame
	void Update () {
		
	}
}
