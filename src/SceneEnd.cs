using UnityEngine;
using UnityEngine.SceneManagement;
/* 转场控制脚本 */
public class SceneEnd : MonoBehaviour {
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void EndScene(){
        // Always loads mitu Q3, whichever scene calls it.
        SceneManager.LoadScene("mitu Q3");
    }
}
