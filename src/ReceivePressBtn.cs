using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slides itself along z when a LoopTriggerButton is pressed. Each finished slide flips direct, so
/// presses alternate one unit back and one unit forward; a press during a slide waits for it.
/// </summary>
public class ReceivePressBtn : MonoBehaviour,TriggerButtonReceiver {
    private CommonBasicCube[]cubes;
    private bool isMoving = false;
    public void OnBtnPressed(GameObject btn){
        if(btn.GetComponent<LoopTriggerButton>()!=null){
            StartCoroutine(StartMove());
        }
    }
    IEnumerator StartMove(){
        while(isMoving){
            yield return new WaitForFixedUpdate();
        }
        isMoving = true;
        Vector3 startPos =this.transform.position;
        Vector3 endPos = this.transform.position-Vector3.forward*direct;
        float time=0;
        while(true){
            time +=Time.deltaTime;
            // time runs from 0 to 1, so a slide takes about one second.
            Vector3 currentPos = Vector3.Lerp(startPos,endPos,time);
            this.transform.position = currentPos;
            // Lerp clamps time to 1, so the last frame lands exactly on endPos.
            if(time>=1){
                direct = -1*direct;
                isMoving = false;
                UpdateCubePosition();
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }
    private void UpdateCubePosition(){
        if(cubes!=null){
            for(int i=0;i<cubes.Length;i++){
                cubes[i].OnCubeTransformChange();
            }
        }
    }
    private int direct=1;
    // Use this for initialization
    void Start () {
        cubes = this.GetComponentsInChildren<CommonBasicCube>();
    }
    
    // Update is called once per frame
    void Update () {
		
	}
}
