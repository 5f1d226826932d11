/*
 * Turns itself with a circular mouse drag around its screen position, and turns targetRotateObj
 * about the targetRotatePovit axis by the same angle scaled by rotateSpeedScale. On release it
 * snaps that target to the nearest quarter turn. Awake caches the target's transform, so
 * targetRotateObj must be assigned before the object wakes. When a snap ends, each object in
 * listeners gets the angle, then every CommonBasicCube under the target gets
 * OnCubeTransformChange. SetDisabled blocks new drags and shows or hides bashou.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RelatedRotateCube : MonoBehaviour {
    /// <summary>
    /// The components of targetRotatePovit weight the target's Euler angles, so a unit axis such as
    /// (0,0,1) picks out the z angle.
    /// </summary>
    public Vector3 targetRotatePovit = new Vector3(0,0,1);private Vector2 center2DPoint,startVector;private Transform _trans;public GameObject bashou;
    private float autoRotateSpeed=80;public float rotateSpeedScale=0.1f;private bool isDisabled=false;private AudioSource _audioSource;
    public bool isHorizontal=true;public GameObject targetRotateObj;
	// Use this for initialization
	void Start () {
        // SetDisabled and drags both read this source, so they rely on Start having run.
        _audioSource = gameObject.AddComponent<AudioSource>();
		AudioClip _clip = UnityEngine.Resources.Load<AudioClip>("audios/石头摩擦");
		_audioSource.loop = false;
		_audioSource.clip = _clip;
        controlCubes = targetRotateObj.GetComponentsInChildren<CommonBasicCube>();
	}
    private Transform targetTrans;private CommonBasicCube[] controlCubes;
    private float lastDisableChangeTime=0;
    public void SetDisabled(bool isDisabled){
        if(this.isDisabled!=isDisabled){//背景色的Disable状态发生了变化
            // The sound plays only on a real change, when nothing is playing and more than a
            // second has passed since the previous call. The timestamp below is refreshed on every
            // call, even one that changes nothing, so frequent calls keep it silent.
            if(Time.time-lastDisableChangeTime>1&&!_audioSource.isPlaying){
                _audioSource.Play();
            }
            this.isDisabled = isDisabled;
            bashou.SetActive(!this.isDisabled);
        }
        lastDisableChangeTime = Time.time;
    }
    // Update is called once per frame
    void Update () {
        
    }
    void Awake(){
        _trans = transform;
        targetTrans = targetRotateObj.transform;
    }
    public GameObject[]listeners;
    /// <summary>
    /// A release always starts a snap, even while disabled.
    /// </summary>
    private void OnMouseUp(){
        StartCoroutine(AdjustTargetAngle());
    }
    IEnumerator AdjustTargetAngle(){
        {
            float targetAlignAngle=0;
            // Projects the Euler angles on the pivot axis. A negative result can only come from a
            // negative axis component, and it is wrapped into 0 to 360.
            float currentZ = targetTrans.rotation.eulerAngles.x*targetRotatePovit.x+targetTrans.rotation.eulerAngles.y*targetRotatePovit.y+targetTrans.rotation.eulerAngles.z*targetRotatePovit.z;
			if(currentZ<0){
				currentZ = 360+currentZ;
			}
            // Picks the nearest quarter turn: 100 becomes 90 and 350 becomes 0. A value of exactly
            // 45, 135, 225 or 315 matches no branch and keeps 0.
            if(currentZ>315||currentZ<45){
                targetAlignAngle = 0;
            }else if(currentZ>45&&currentZ<135){
                targetAlignAngle = 90;
            }else if(currentZ>135&&currentZ<225){
                targetAlignAngle = 180;
            }else if(currentZ>225&&currentZ<315){
                targetAlignAngle = 270;
            }
            Debug.Log("targetAlignAngle===="+targetAlignAngle+", currentZ="+currentZ);
            // Each fixed step turns the target about the world axis until the angle passes the
            // goal, then writes the goal exactly. At 80 degrees per second and 0.02 seconds a
            // step, 100 reaches 90 after seven steps of 1.6 degrees.
            while(true){//自动吸附
                float zz = targetTrans.rotation.eulerAngles.x*targetRotatePovit.x+targetTrans.rotation.eulerAngles.y*targetRotatePovit.y+targetTrans.rotation.eulerAngles.z*targetRotatePovit.z;
                
                if(targetAlignAngle == 90||targetAlignAngle == 180||targetAlignAngle == 270){
                    if(zz>targetAlignAngle){
                        
                        targetTrans.Rotate(targetRotatePovit*-1 * autoRotateSpeed * Time.deltaTime,Space.World);
                        zz = targetTrans.rotation.eulerAngles.x*targetRotatePovit.x+targetTrans.rotation.eulerAngles.y*targetRotatePovit.y+targetTrans.rotation.eulerAngles.z*targetRotatePovit.z;
                        if(zz<targetAlignAngle){
                            // Only the Euler component whose pivot weight is exactly 1 gets the
                            // goal; the other two keep their values.
                            targetTrans.rotation = Quaternion.Euler(targetRotatePovit.x == 1?targetAlignAngle:targetTrans.rotation.eulerAngles.x
                                ,targetRotatePovit.y==1?targetAlignAngle:targetTrans.rotation.eulerAngles.y,targetRotatePovit.z==1?targetAlignAngle:targetTrans.rotation.eulerAngles.z);
                            UpdateAttachedCubes();
                            break;
                        }
                    }else{
                        targetTrans.Rotate(targetRotatePovit * autoRotateSpeed * Time.deltaTime,Space.World);
                        zz = targetTrans.rotation.eulerAngles.x*targetRotatePovit.x+targetTrans.rotation.eulerAngles.y*targetRotatePovit.y+targetTrans.rotation.eulerAngles.z*targetRotatePovit.z;
                        if(zz>targetAlignAngle){
                            targetTrans.rotation = Quaternion.Euler(targetRotatePovit.x == 1?targetAlignAngle:targetTrans.rotation.eulerAngles.x
                            ,targetRotatePovit.y==1?targetAlignAngle:targetTrans.rotation.eulerAngles.y,targetRotatePovit.z==1?targetAlignAngle:targetTrans.rotation.eulerAngles.z);
                            UpdateAttachedCubes();
                            break;
                        }
                    }
                }else if(targetAlignAngle == 0){
                    // The angle wraps near zero. From just above 0 it turns down until it reads
                    // above 315, and from just below 360 it turns up until it reads below 45;
                    // either way it lands on 0.
                    if(zz<45)
                    {
                        
                        targetTrans.Rotate(targetRotatePovit *-1 * autoRotateSpeed * Time.deltaTime,Space.World);
                        zz = targetTrans.rotation.eulerAngles.x*targetRotatePovit.x+targetTrans.rotation.eulerAngles.y*targetRotatePovit.y+targetTrans.rotation.eulerAngles.z*targetRotatePovit.z;
                        if(zz>315){
                            targetTrans.rotation = Quaternion.Euler(targetRotatePovit.x == 1?0:targetTrans.rotation.eulerAngles.x
                                ,targetRotatePovit.y==1?0:targetTrans.rotation.eulerAngles.y,targetRotatePovit.z==1?0:targetTrans.rotation.eulerAngles.z);
                            UpdateAttachedCubes();
                            break;
                        }
                    }else{
                        
                        targetTrans.Rotate(targetRotatePovit * autoRotateSpeed * Time.deltaTime,Space.World);
                        zz = targetTrans.rotation.eulerAngles.x*targetRotatePovit.x+targetTrans.rotation.eulerAngles.y*targetRotatePovit.y+targetTrans.rotation.eulerAngles.z*targetRotatePovit.z;
                        if(zz<45){
                            targetTrans.rotation = Quaternion.Euler(targetRotatePovit.x == 1?0:targetTrans.rotation.eulerAngles.x
                                ,targetRotatePovit.y==1?0:targetTrans.rotation.eulerAngles.y,targetRotatePovit.z==1?0:targetTrans.rotation.eulerAngles.z);
                            UpdateAttachedCubes();
                            break;
                        }
                    }
                }
                yield return new WaitForFixedUpdate();
            }
        }
    }
    /// <summary>
    /// Unity runs this press handler as a coroutine that lasts while the left button is held.
    /// </summary>
    private IEnumerator OnMouseDown(){
        if(isDisabled){
            yield break;
        }
        
        center2DPoint = Camera.main.WorldToScreenPoint(this.transform.position);
        Debug.Log("Input.mousePosition=="+Input.mousePosition+", center2DPoint="+center2DPoint);
        startVector= new Vector2(Input.mousePosition.x,Input.mousePosition.y)-center2DPoint;
        while(Input.GetMouseButton(0)){
            Vector2 distance = new Vector2(Input.mousePosition.x,Input.mousePosition.y)-center2DPoint;//当前偏移量 
            if(!distance.Equals(startVector)){//角度偏移
                // Signed degrees, counterclockwise positive. Because startVector is replaced after
                // each use, the angles add up step by step: a 30 degree sweep turns this object 30
                // degrees and, at scale 0.1, the target 3.
                float moveAngle = Vector2.SignedAngle(startVector,distance);
                _trans.rotation = Quaternion.Euler(_trans.rotation.eulerAngles.x,_trans.rotation.eulerAngles.y,_trans.rotation.eulerAngles.z+moveAngle);
                targetTrans.rotation = Quaternion.Euler(targetTrans.rotation.eulerAngles.x +targetRotatePovit.x *moveAngle*rotateSpeedScale
                    ,targetTrans.rotation.eulerAngles.y +targetRotatePovit.y *moveAngle*rotateSpeedScale, targetTrans.rotation.eulerAngles.z + targetRotatePovit.z * moveAngle*rotateSpeedScale);
                if(!_audioSource.isPlaying){
                    _audioSource.Play();
                }
                startVector = distance;
            }
            yield return new WaitForFixedUpdate();
        }
    }
    /// <summary>
    /// Listeners hear the result before the cubes refresh.
    /// </summary>
    private void UpdateAttachedCubes(){
        OnRotateEnd();
        for(int i=0;i<controlCubes.Length;i++){
            controlCubes[i].OnCubeTransformChange();
        }
    }
    private void OnRotateEnd(){
        if(listeners!=null){
            // Every listener must carry an OnRotateEndListener. A null array sends nothing.
            float currentZ = targetTrans.rotation.eulerAngles.x*targetRotatePovit.x+targetTrans.rotation.eulerAngles.y*targetRotatePovit.y+targetTrans.rotation.eulerAngles.z*targetRotatePovit.z;
            for(int i=0;i<listeners.Length;i++){
                listeners[i].GetComponent<OnRotateEndListener>().OnRotate(currentZ);
            }
        }
    }
}
