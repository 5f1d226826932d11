/*
 * Turns itself about z by following the mouse around its screen position. On release it snaps to
 * the nearest quarter turn, then calls OnCubeTransformChange on every CommonBasicCube under it.
 * Start adds the sound source and collects those cubes, so presses and SetDisabled rely on it
 * having run. SetDisabled blocks new drags and shows or hides bashou. It plays the sound on a
 * change only if no call came in the previous second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateCube : MonoBehaviour {
    /// <summary>
    /// Snap speed in degrees per second.
    /// </summary>
    private float autoRotateSpeed=80;
    public bool isHorizontal = true;
    private Vector2 center2DPoint,startVector;private Transform _trans;public GameObject bashou;
    private bool shouldAutoMove = false;private bool isDisabled=false;private AudioSource _audioSource;
	public PlayerControl player;
	// Use this for initialization
	void Start () {
        _audioSource = gameObject.AddComponent<AudioSource>();
		AudioClip _clip = UnityEngine.Resources.Load<AudioClip>("audios/石头摩擦");
		_audioSource.loop = false;
		_audioSource.clip = _clip;
        controlCubes = this.gameObject.GetComponentsInChildren<CommonBasicCube>();
	}
    private float lastDisableChangeTime=0;
    public void SetDisabled(bool isDisabled){
        if(this.isDisabled!=isDisabled){//背景色的Disable状态发生了变化
            if(Time.time-lastDisableChangeTime>1&&!_audioSource.isPlaying){
                _audioSource.Play();
            }
            this.isDisabled = isDisabled;
            bashou.SetActive(!this.isDisabled);
        }
        lastDisableChangeTime = Time.time;
    }
    private CommonBasicCube[] controlCubes;
    // Update is called once per frame
    void Update () {
    }
    void Awake(){
        _trans = transform;
    }
    /// <summary>
    /// A release starts a snap even while disabled.
    /// </summary>
    private void OnMouseUp(){
        StartCoroutine(AdjustAngle());
    }
    IEnumerator AdjustAngle(){
        {
            float targetAlignAngle=0;
            float currentZ = _trans.rotation.eulerAngles.z;
            // Nearest quarter turn from the Euler z, which lies in 0 to 360; 200 gives 180.
            // Exactly 45, 135, 225 or 315 fall through and keep 0.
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
            while(true){//自动吸附
                if(targetAlignAngle == 90||targetAlignAngle == 180||targetAlignAngle == 270){
                    // Above the goal it turns down and below it turns up, at 80 degrees per
                    // second. Once it passes the goal, the exact angle is written and the cubes
                    // refresh.
                    if(_trans.rotation.eulerAngles.z>targetAlignAngle){
                        _trans.Rotate(new Vector3(0,0,-autoRotateSpeed * Time.deltaTime),Space.World);
                        if(_trans.rotation.eulerAngles.z<targetAlignAngle){
                            _trans.rotation = Quaternion.Euler(_trans.rotation.eulerAngles.x,_trans.rotation.eulerAngles.y,targetAlignAngle);
                            UpdateAttachedCubes();
                            break;
                        }
                    }else{
                        _trans.Rotate(new Vector3(0,0,autoRotateSpeed * Time.deltaTime),Space.World);
                        if(_trans.rotation.eulerAngles.z>targetAlignAngle){
                            _trans.rotation = Quaternion.Euler(_trans.rotation.eulerAngles.x,_trans.rotation.eulerAngles.y,targetAlignAngle);
                            UpdateAttachedCubes();
                            break;
                        }
                    }
                }else if(targetAlignAngle == 0){
                    // The angle wraps here. From just above 0 it turns down until it reads above
                    // 315; from just below 360 it turns up until it reads below 45; then it lands
                    // on 0.
                    if(_trans.rotation.eulerAngles.z<45)
                    {
                        _trans.Rotate(new Vector3(0,0,-autoRotateSpeed * Time.deltaTime),Space.World);
                        if(_trans.rotation.eulerAngles.z>315){
                            _trans.rotation = Quaternion.Euler(_trans.rotation.eulerAngles.x,_trans.rotation.eulerAngles.y,0);
                            UpdateAttachedCubes();
                            break;
                        }
                    }else{
                        _trans.Rotate(new Vector3(0,0,autoRotateSpeed * Time.deltaTime),Space.World);
                        if(_trans.rotation.eulerAngles.z<45){
                            _trans.rotation = Quaternion.Euler(_trans.rotation.eulerAngles.x,_trans.rotation.eulerAngles.y,0);
                            UpdateAttachedCubes();
                            break;
                        }
                    }
                }
                yield return new WaitForFixedUpdate();
            }
        }
    }
    private IEnumerator OnMouseDown(){
        if(isDisabled){
            yield break;
        }
        
        center2DPoint = Camera.main.WorldToScreenPoint(transform.position);
        lastMoveAngle = 0;
        Debug.Log("Input.mousePosition=="+Input.mousePosition+", center2DPoint="+center2DPoint);
        startVector= new Vector2(Input.mousePosition.x,Input.mousePosition.y)-center2DPoint;
        // The press-time rotation and startVector stay fixed, so each step sets z to the start
        // angle plus the whole signed sweep since the press, within -180 to 180. Carrying the
        // cursor 120 degrees counterclockwise sets z to start plus 120.
        Vector3 oldAngle = _trans.rotation.eulerAngles;
        while(Input.GetMouseButton(0)){
            Vector2 distance = new Vector2(Input.mousePosition.x,Input.mousePosition.y)-center2DPoint;//当前偏移量 
            float moveAngle = Vector2.SignedAngle(startVector,distance);
            Debug.Log("moveAngle===="+moveAngle);
            // A zero sweep leaves the rotation untouched.
            if(moveAngle!=0){
                _trans.rotation = Quaternion.Euler(oldAngle.x, oldAngle.y,oldAngle.z+moveAngle);
            }
            // The sound starts whenever the sweep changed since the previous step and nothing is
            // playing.
            if(moveAngle!=lastMoveAngle){
                if(!_audioSource.isPlaying){
                    _audioSource.Play();
                }
            }
            lastMoveAngle = moveAngle;
            yield return new WaitForFixedUpdate();
        }
    }
    private float lastMoveAngle=0;
    private void UpdateAttachedCubes(){
        for(int i=0;i<controlCubes.Length;i++){
            controlCubes[i].OnCubeTransformChange();
        }
    }
}
