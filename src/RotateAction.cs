/*
 * Turns itself about y while the mouse drags across it, by rotateSpeed degrees for each world unit
 * the dragged point moves along z. On release, Update eases the turn toward a nearby quarter turn.
 * Reaching 90 or 270 activates both xuanzhuanJointer objects; reaching 0 or 180 deactivates them
 * and sets isHorizontal. isStucked blocks both dragging and release handling. isDisabled, set
 * through OnPlayerCubeChange, blocks only new drags and hides bashou.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateAction : MonoBehaviour {
	private float rotateSpeed = 40;
    public bool isHorizontal = true;public GameObject xuanzhuanJointer;public GameObject xuanzhuanJointer2;
    private Vector3 _vec3TargetScreenSpace, _vec3TargetWorldSpace, _vec3MouseScreenSpace, _vec3Offset;
    private Transform _trans;private Color originColor=new Color(0.39607844f,0.5764706f,0.3019608f);public GameObject bashou;
    /// <summary>
    /// A lastZ of 0 means no drag sample has been taken yet. shouldAutoMove keeps Update easing.
    /// </summary>
    private float lastZ=0;private bool shouldAutoMove=false;public bool isStucked=false;private bool isDisabled=false;
	private AudioSource _audioSource;public PlayerControl player;
	// Use this for initialization
	void Start () {
        xuanzhuanJointer.SetActive(false);
		_audioSource = gameObject.AddComponent<AudioSource>();
		AudioClip _clip = UnityEngine.Resources.Load<AudioClip>("audios/石头摩擦");
		_audioSource.loop = false;
		_audioSource.clip = _clip;
	}
    public void SetDisabled(bool isDisabled){
        this.isDisabled = isDisabled;
        bashou.SetActive(!this.isDisabled);
    }
	// Update is called once per frame
	void Update () {
        if(shouldAutoMove){
            //做90度修正
            float currentAngle = _trans.rotation.eulerAngles.y;
            // Moves y toward 90 at twice rotateSpeed, 80 degrees per second, and stops within 1
            // degree without writing 90 exactly. From 100, at 0.02 seconds a frame, it drops 1.6
            // degrees each time.
            if(currentAngle>=60&&currentAngle<=120){//修正到90度
                Vector3 oldAngle = _trans.rotation.eulerAngles;
                _trans.rotation = Quaternion.Euler(oldAngle.x, oldAngle.y+(currentAngle-90>0?-1:1)*Time.deltaTime * rotateSpeed * 2, oldAngle.z);
                if(Mathf.Abs(_trans.rotation.eulerAngles.y-90)<=1){
                    shouldAutoMove = false;
                    xuanzhuanJointer.SetActive(true);
                    xuanzhuanJointer2.SetActive(true);
                    return;
                }
            }else if(currentAngle>240&&currentAngle<300){
                Vector3 oldAngle = _trans.rotation.eulerAngles;
                _trans.rotation = Quaternion.Euler(oldAngle.x, oldAngle.y+(currentAngle-270>0?-1:1)*Time.deltaTime * rotateSpeed * 2, oldAngle.z);
                if(Mathf.Abs(_trans.rotation.eulerAngles.y-270)<=1){
                    shouldAutoMove = false;
                    xuanzhuanJointer.SetActive(true);
                    xuanzhuanJointer2.SetActive(true);
                    return;
                }
            }else if(currentAngle>330||currentAngle<30){
                Vector3 oldAngle = _trans.rotation.eulerAngles;
                // Above 330 the turn goes up through 360 and below 30 it goes down, so both head
                // for 0.
                _trans.rotation = Quaternion.Euler(oldAngle.x, oldAngle.y+(currentAngle-330>0?1:-1)*Time.deltaTime * rotateSpeed * 2, oldAngle.z);
                if(Mathf.Abs(_trans.rotation.eulerAngles.y)<=1){
                    shouldAutoMove = false;
                    xuanzhuanJointer.SetActive(false);
                    xuanzhuanJointer2.SetActive(false);
                    isHorizontal = true;
                    return;
                }
            }else if(currentAngle>150&&currentAngle<210){
                Vector3 oldAngle = _trans.rotation.eulerAngles;
                _trans.rotation = Quaternion.Euler(oldAngle.x, oldAngle.y+(currentAngle-180>0?-1:1)*Time.deltaTime * rotateSpeed * 2, oldAngle.z);
                if(Mathf.Abs(_trans.rotation.eulerAngles.y-180)<=1){
                    shouldAutoMove = false;
                    xuanzhuanJointer.SetActive(false);
                    xuanzhuanJointer2.SetActive(false);
                    isHorizontal = true;
                }
            }
        }
	}
    void Awake(){
        _trans = transform;
    }
    private void OnMouseUp(){
        if(isStucked){
            return;
        }
        // Any release clears isHorizontal and hides both jointers. They return only when Update
        // reaches 90 or 270.
        isHorizontal = false;
        xuanzhuanJointer.SetActive(false);
        xuanzhuanJointer2.SetActive(false);
        lastZ = 0;
        float currentAngle = _trans.rotation.eulerAngles.y;
        // No angle is within 2 degrees of both 90 and 270, so the distance tests always pass. By
        // operator precedence, easing starts whenever y lies in 60 to 120 or 240 to 300; the next
        // test does the same around 0 and 180. Other angles, such as 45, stay put.
        if((Mathf.Abs(currentAngle-90)>2||Mathf.Abs(currentAngle-270)>2)&&(currentAngle>60&&currentAngle<120)||(currentAngle>240&&currentAngle<300)){
            shouldAutoMove = true;
        }
        if((Mathf.Abs(currentAngle-0)>2||Mathf.Abs(currentAngle-180)>2)&&(currentAngle>330||currentAngle<30)||(currentAngle>150&&currentAngle<210)){
            shouldAutoMove = true;
        }
		if (_audioSource.isPlaying) {
			_audioSource.Stop();
		}
    }
    private IEnumerator OnMouseDown(){
        if(isStucked){
            yield break;
        }
        if(isDisabled){
            yield break;
        }
        _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
        // The offset keeps the grabbed point's place relative to the object, so only cursor motion
        // changes the projected z.
        _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);
        while (Input.GetMouseButton(0)){
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;
            float currentZ = _vec3TargetWorldSpace.z;
            // The first sample only sets the reference. A sample whose z is exactly 0 also reads
            // as unset, so that step turns nothing.
            if(lastZ==0){
                lastZ = currentZ;
            }
            float moveDirect = (currentZ-lastZ);//当前偏移量 利用这个数字的大小决定旋转的大小 也可以决定旋转的方向
			Vector3 oldAngle = _trans.rotation.eulerAngles;
			// A 0.1 unit move along z turns y by 4 degrees at the default speed of 40.
			_trans.rotation = Quaternion.Euler(oldAngle.x, oldAngle.y+moveDirect * rotateSpeed, oldAngle.z);
			if(moveDirect != 0){
				if (!_audioSource.isPlaying) {
					_audioSource.Play();
				}
			}
            lastZ = currentZ;
            yield return new WaitForFixedUpdate();
        }
    }
    public void OnPlayerCubeChange(GameObject currentCube){
        // Names must match exactly. Standing on a listed cube disables dragging, and any other
        // cube enables it.
        if(currentCube.name.Equals("Cube -旋转连接")||currentCube.name.Equals("Cube (61)")||
            currentCube.name.Equals("Cube (62)")||currentCube.name.Equals("Cube (63)")||
            currentCube.name.Equals("Cube (64)-hard")||currentCube.name.Equals("Cube (64)-hard (1)")){
            SetDisabled(true);
        }else{
            SetDisabled(false);
        }
    }
}
