using UnityEngine;

public class ShowStartBtn_mishi : MonoBehaviour {
public  GameObject btn;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Swaps instantly rather than fading: hides this object and shows btn.
    /// </summary>
    public void ShowBtn()
    {
        Debug.Log("显示按钮");
        this.gameObject.SetActive(false);
        btn.SetActive(true);
    }
}
