/*
 * Lets the player turn this object about the world Y axis by dragging with the left mouse button,
 * then snaps it to the nearest quarter turn if released near one. The OnMouseDown coroutine turns
 * the object while the button is held. OnMouseUp decides whether to snap by setting
 * shouldAutoMove, and Update carries out the snap and switches the side cubes and jointers for the
 * angle reached. Angles are measured from originY, and OnPlayerCubeChange can block dragging
 * through isDisabled.
 */
using System.Collections;
using UnityEngine;
public class Q2RotateAction : MonoBehaviour
{
    public GameObject xuanzhuanJointer;
    public GameObject xuanzhuanJointer2;
    private Vector3 _vec3TargetScreenSpace;
    private Vector3 _vec3TargetWorldSpace;
    private Transform _trans;
    private Vector3 _vec3MouseScreenSpace;
    private Vector3 _vec3Offset; 
    public GameObject bashou;
    /// <summary>
    /// Degrees of turn per world unit of drag; the snap in Update runs at twice this, in degrees
    /// per second.
    /// </summary>
    private float rotateSpeed = 40f;
    public bool isHorizontal = true;
    /// <summary>
    /// Mouse world z from the previous drag step; zero means no sample yet, and OnMouseUp resets it
    /// to that.
    /// </summary>
    private float lastZ = 0;
    /// <summary>
    /// Set by OnMouseUp and cleared by Update once the snap lands within one degree of its target.
    /// </summary>
    bool shouldAutoMove = false;
    private Color originColor = new Color(101 / 255f, 147 / 255f, 77 / 255f);
    private AudioSource _audioSource;
    public PlayerControl player;
    /// <summary>
    /// Yaw treated as angle zero; Awake fixes it at 270, so a world yaw of 0 reads as 90.
    /// </summary>
    private float originY;
    // Start is called before the first frame update
    void Start()
    {
        xuanzhuanJointer.SetActive(false);
        rightCube.SetActive(false);
        
        // 添加AudioSource组件
        _audioSource = gameObject.AddComponent<AudioSource>();
        // The clip is started from OnMouseDown whenever the object turns and nothing is playing,
        // and is stopped in OnMouseUp.
        AudioClip audioClip = Resources.Load<AudioClip>("audios/石头摩擦");
        _audioSource.loop = false;
        _audioSource.clip = audioClip;
    }

    // Update is called once per frame
    void Update()
    {
        if (shouldAutoMove)
        {
            // Example: a yaw of 250 gives 250 - 270 = -20, which stays -20 after the remainder and
            // becomes 340, in the band that snaps toward 0.
            float rotationY = _trans.rotation.eulerAngles.y - originY;
            float normalizedRotationY = rotationY % 360;

            if (normalizedRotationY < 0)
            {
                normalizedRotationY += 360;
            }
            Debug.Log("旋转角度=="+normalizedRotationY.ToString());
            // Each band reaches 30 degrees either side of a quarter turn, matching the test in
            // OnMouseUp; between bands nothing moves.
            if (normalizedRotationY > 330 || normalizedRotationY < 30)  
            {
                // Above 330 it turns up to wrap onto 0, and below 30 it turns down, so it takes
                // the short way.
                _trans.Rotate(new Vector3(0, (normalizedRotationY>330?1:-1)*Time.deltaTime * rotateSpeed * 2, 0), Space.World);
                
                if (Mathf.Abs(normalizedRotationY) <= 1)
                {
                    shouldAutoMove = false;
                    // Each target angle has its own set of visible cubes and jointers;
                    // isHorizontal is set back to true only at 0 and 180.
                    leftCube.SetActive(true);
                    rightCube.SetActive(false);
                    topCube.SetActive(true);
                    bottomCube.SetActive(true);
                    xuanzhuanJointer.SetActive(false);
                    xuanzhuanJointer2.SetActive(true);
                    isHorizontal = true;
                }
            }
            else if (normalizedRotationY >= 60 && normalizedRotationY <= 120)
            {
                _trans.Rotate(new Vector3(0, (normalizedRotationY-90>0? -1:1) * Time.deltaTime * rotateSpeed * 2, 0), Space.World);
                if (Mathf.Abs(normalizedRotationY - 90) <= 1)
                {
                    shouldAutoMove = false;
                    leftCube.SetActive(true);
                    rightCube.SetActive(true);
                    topCube.SetActive(true);
                    bottomCube.SetActive(false);
                    xuanzhuanJointer.SetActive(true);
                    xuanzhuanJointer2.SetActive(true);
                }
            }
            else if (normalizedRotationY > 150 && normalizedRotationY < 210)
            {
                _trans.Rotate(new Vector3(0, (normalizedRotationY-180>0? -1:1) * Time.deltaTime * rotateSpeed * 2, 0), Space.World);
                if (Mathf.Abs(normalizedRotationY - 180) <= 1)
                {
                    shouldAutoMove = false;
                    leftCube.SetActive(false);
                    rightCube.SetActive(true);
                    topCube.SetActive(true);
                    bottomCube.SetActive(true);
                    xuanzhuanJointer.SetActive(true);
                    xuanzhuanJointer2.SetActive(false);
                    isHorizontal = true;
                }
            }
            else if (normalizedRotationY > 240 && normalizedRotationY < 300)
            {
                _trans.Rotate(new Vector3(0, (normalizedRotationY-270>0? -1:1) * Time.deltaTime * rotateSpeed * 2, 0), Space.World);
                if (Mathf.Abs(normalizedRotationY - 270) <= 1)
                {
                    shouldAutoMove = false;
                    leftCube.SetActive(true);
                    rightCube.SetActive(true);
                    topCube.SetActive(false);
                    bottomCube.SetActive(true);
                    xuanzhuanJointer.SetActive(true);
                    xuanzhuanJointer2.SetActive(true);
                }
            }
        }
        
    }

    void Awake()
    {
        _trans = transform;
        // Unset keys read as 0, so a rotation is restored only when a saved component is positive.
        // The keys are then deleted so it is applied once.
        float angleX = PlayerPrefs.GetFloat("AngleX");
        float angleY = PlayerPrefs.GetFloat("AngleY");
        float angleZ = PlayerPrefs.GetFloat("AngleZ");
        if (angleX > 0 || angleY>0 || angleZ>0)
        {
            this.transform.rotation = Quaternion.Euler(angleX,angleY,angleZ);
            PlayerPrefs.DeleteKey("AngleX");
            PlayerPrefs.DeleteKey("AngleY");
            PlayerPrefs.DeleteKey("AngleZ");
        }
        originY = 270;
    }
    /// <summary>
    /// Runs even while isDisabled is set, so a release can still start a snap.
    /// </summary>
    void OnMouseUp()
    {
        isHorizontal = false;
        lastZ = 0;
        float rotationY = _trans.rotation.eulerAngles.y - originY;
        float normalizedRotationY = rotationY % 360;

        if (normalizedRotationY < 0)
        {
            normalizedRotationY += 360;
        }
        Debug.Log("旋转角度111=="+normalizedRotationY.ToString());

        // Example: 100 gives 10, under 30, so Update snaps back to 90, while 135 gives 45 and the
        // object stays where it is.
        float angle = normalizedRotationY % 90;
        if ( angle< 30 || angle>60) 
        {
            shouldAutoMove = true;
            Debug.Log("旋转角度shouldAutoMove=="+shouldAutoMove.ToString());
        }
        
        if (_audioSource.isPlaying)
        {
            _audioSource.Stop();
        }
    }
    IEnumerator OnMouseDown()
    {
        if (isDisabled)
        {
            yield break;
        }
        // Keeps the object's screen depth and the cursor-to-object offset, so later cursor
        // positions map to world points at that same depth.
        _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
        _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);
        while (Input.GetMouseButton(0))
        {
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace)+ _vec3Offset;
            float mz = _vec3TargetWorldSpace.z;
            // The first step only records z, so a drag starts without a jump.
            if (lastZ == 0)
            {
                lastZ = mz;
            }

            // Example: the point moving 0.1 world units along z turns the object 4 degrees.
            float angle = mz - lastZ;
            _trans.Rotate(new Vector3(0, angle * rotateSpeed, 0), Space.World);
            
            if (angle!=0 && _audioSource != null && !_audioSource.isPlaying)
            {
                _audioSource.Play();
            }
            lastZ = mz;
            // Steps once per physics tick while the left button stays down.
            yield return new WaitForFixedUpdate();
        }
    }

    public GameObject leftCube;
    public GameObject rightCube;
    public GameObject topCube;
    public GameObject bottomCube;


    public void OnPlayerCubeChange(GameObject currentCube)
    {
        // Standing on any of these named cubes disables dragging; any other cube enables it.
        if (currentCube.name.Equals("Cube (1)") || currentCube.name.Equals("Cube-right") || currentCube.name.Equals("Cube (9)") || currentCube.name.Equals("Cube-bottom") || currentCube.name.Equals("Cube-left") || currentCube.name.Equals("Cube-top") || currentCube.name.Equals("Cube (5)"))
        {
            SetDisabled(true);

            return;
        }

        SetDisabled(false);
    }

    private bool isDisabled = false;

    public void SetDisabled(bool isDisabled)
    {
        this.isDisabled = isDisabled;
        // The handle object is shown only while dragging is allowed.
        bashou.SetActive(!this.isDisabled);
    }

  
}
