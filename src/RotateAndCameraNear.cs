/*
 * When an object with the name checked in OnTriggerEnter enters, this waits a second, shrinks the
 * main orthographic camera, then passes this object to that object's
 * CommonPlayerControl.EndOnPoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/* 摄像机渐进 */
public class RotateAndCameraNear : MonoBehaviour {
    private GameObject player;
    public Vector3 rotateAngles;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider other){
        if(other.name.Equals("公主")){/* 公主到达目的地 */
            player = other.gameObject;
            StartCoroutine(Do());
        }
    }
    
    IEnumerator Do(){
        yield return  new WaitForSeconds(1);
        Camera camera = Camera.main;
        float time =0;
        while(true){/* 摄像机逐渐变小/接近公主 */
            time +=Time.deltaTime;
            camera.orthographicSize -=2*Time.deltaTime;
            // Ends after 1.5 seconds, about 3 units smaller.
            if(time*2>=3){
                Debug.Log("玩name==="+player.name);player.GetComponent<CommonPlayerControl>().EndOnPoint(this.gameObject);
                break;
            }
            yield return  new WaitForFixedUpdate();
        }
    }
}
