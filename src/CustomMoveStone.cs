/*
 * Lets the player drag a stone with the mouse along world z between minZ and maxZ, carrying the
 * player figure along when it stands on bindCube. Pressing stops the highlight blink started by
 * StartBlink and runs a drag coroutine while the left button is held. Releasing unparents the
 * player and tells bindCube's BasicCube that it moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomMoveStone : MonoBehaviour
{
    public PlayerControl playerControl;
    public GameObject bindCube;
    private Color originColor = new Color(101 / 255f, 147 / 255f, 77 / 255f);
    private Vector3 _vec3TargetScreenSpace;
    private Vector3 _vec3TargetWorldSpace;
    private Transform _trans;
    private Vector3 _vec3MouseScreenSpace;
    private Vector3 _vec3Offset;

    public float maxZ;
    public float minZ;
    private float greenColor = 147;
    private int increase = 1;
    private AudioSource _audioSource;
    void Start()
    {
        // A zero limit means unset: minZ becomes the start z and maxZ becomes 1.6 beyond it.
        if (minZ == 0)
        {
            minZ = this.transform.position.z;
        }
        if (maxZ == 0)
        {
            maxZ = this.transform.position.z + 1.6f;
        }

        _audioSource = this.gameObject.AddComponent<AudioSource>();
        AudioClip clickAudioClip = Resources.Load<AudioClip>("audios/石头摩擦");
        _audioSource.loop = false;
        _audioSource.clip = clickAudioClip;
    }

    private IEnumerator blinkThread;

    private bool isDisabled;
    public void StartBlink()
    {
        blinkThread = BlockBlink();
        StartCoroutine(blinkThread);
    }

    /// <summary>
    /// The green channel moves back and forth between 147 and 255 at 100 per second, about 1.1 s
    /// each way, while red and blue keep the original color's values.
    /// </summary>
    IEnumerator BlockBlink()
    {
        while (true)
        {
            greenColor += increase * Time.deltaTime * 100;
            if (greenColor > 255)
            {
                greenColor = 255;
                increase = -1;
            }
            if (greenColor < 147)
            {
                greenColor = 147;
                increase = 1;
            }
            GetComponent<Renderer>().material.SetColor("_Color", new Color(101 / 255f, greenColor / 255f, 77 / 255f));
            yield return new WaitForFixedUpdate();
        }
    }


    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseUp()
    {
        if (_audioSource.isPlaying)
        {
            _audioSource.Stop();
        }
           
        playerControl.gameObject.transform.SetParent(null);
        bindCube.GetComponent<BasicCube>().OnCubeTransformChange();
    }

    void Awake()
    {
        _trans = transform;
    }

    IEnumerator OnMouseDown()
    {
        // Parented only when the player's current cube is bindCube by name, so the player moves
        // with the stone.
        if (playerControl.currentCube.name.Equals(bindCube.name))
        {
            playerControl.gameObject.transform.SetParent(transform);
        }


        if (blinkThread != null)
        {
            StopCoroutine(blinkThread);
            GetComponent<Renderer>().material.SetColor("_Color", originColor);
            blinkThread = null;
        }
        if (isDisabled)
        {
            yield break;
        }
        // The offset keeps the grabbed point under the cursor, so the stone doesn't jump to the
        // mouse position.
        _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);//当前目标真实的3D空间位置转换成2D的屏幕空间位置信息

        //当前鼠标真实的2D点击屏幕位置信息
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);

        //这里要清楚偏移量的算法，不然后续无法判断拖动轨迹是否正确          
        _vec3Offset = _trans.position - (Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace));//减去
        while (Input.GetMouseButton(0))
        {
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = (Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace)) + _vec3Offset;//加上偏移量

            // Only z follows the mouse, and it is clamped. Example: with minZ 0 and maxZ 1.6, a
            // target z of 2.3 gives 1.6.
            float dis = _vec3TargetWorldSpace.z;
            if (dis > maxZ)
            {
                dis = maxZ;
            }
            if (dis < minZ)
            {
                dis = minZ;
            }

            float offsetDis = dis - _trans.position.z;
            _trans.position = _trans.position + new Vector3(0, 0, offsetDis);
            // The friction sound starts only when the stone actually moved.
            if (offsetDis != 0 && !_audioSource.isPlaying)
            {
                _audioSource.Play();
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
