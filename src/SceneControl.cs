using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneControl : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void EndScene(){
        if(SceneManager.GetActiveScene().name.Equals("mitu Q3")){//第三个关卡完成 设定第一个道具已收集
            PlayerPrefs.SetInt("number1Pass", 1);
            // Save writes to disk now rather than waiting for a normal quit.
            PlayerPrefs.Save();
        }
        // Every level that calls this returns to mitu Q00.
        SceneManager.LoadScene("mitu Q00");
    }
}
