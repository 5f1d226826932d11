using UnityEngine;
using UnityEngine.UI;

public class WordsMaskDestroy : MonoBehaviour {
 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //设置动画最后一帧调用，
    //摧毁这个物体
    public void DestroyThis() {
        // Destroys the whole GameObject, not just this component.
        Destroy(this.gameObject);
    }
}
