/*
 * Lets the player drag this block with the mouse along world Z only, between its starting Z and
 * 1.6 units beyond. zhuzi moves by the same amount, and the loaded clip plays while the block
 * moves. On release, if zhuzi's RotateAction is horizontal, it is marked stuck and jointer is
 * shown when the block sits past minZ + 0.1.
 */
using UnityEngine;
using System.Collections;

public class TouchMove : MonoBehaviour {
    private Vector3 _vec3TargetScreenSpace;
    private Vector3 _vec3TargetWorldSpace;
    private Transform _trans;
    private Vector3 _vec3MouseScreenSpace;
    private Vector3 _vec3Offset;
    float maxZ;
    float minZ;

    public GameObject zhuzi;
    public GameObject jointer;

    private AudioSource _audioSource;


    private IEnumerator blinkThread;
    public GameObject hintWords;
    public PlayerControl player;

    private float greenColor = 147;
    private int increase = 1;

    Color originColor = new Color(101 / 255f, 147 / 255f, 77 / 255f);  

    private bool isDisabled = false;

    void Start()
    {
        // The limits come from the position at Start, so the block can only travel from here
        // toward +Z, by up to 1.6.
        minZ = transform.position.z;
        maxZ = transform.position.z + 1.6f;
        jointer.SetActive(false);

        _audioSource = gameObject.AddComponent<AudioSource>();
        AudioClip audioClip = Resources.Load<AudioClip>("audios/石头摩擦");
        _audioSource.loop = false;
        _audioSource.clip = audioClip;
    }

    public void SetDisabled(bool isDisabled)
    {
        this.isDisabled = isDisabled;       
        if (isDisabled)
        {
            GetComponent<Renderer>().material.SetColor("_Color", Color.gray);
        }
        else
        {
            GetComponent<Renderer>().material.SetColor("_Color", originColor);
        }
    }

    public void StartBlink()
    {
        blinkThread = BlockBlink();
        StartCoroutine(blinkThread);
    }

    IEnumerator BlockBlink()
    {
        while (true)
        {
            // Green changes by 100 units per second and bounces between 147 and 255, so half a
            // cycle takes about 1.08 s. The value 147 matches originColor's green.
            greenColor += increase * Time.deltaTime * 100 ;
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



    void Update()
    {      
    }


    void OnMouseUp()
    {
        if (zhuzi.GetComponent<RotateAction>().isHorizontal)        //在横轴情况下
        {
            if (_trans.position.z > minZ + 0.1f)
            {
                zhuzi.GetComponent<RotateAction>().isStucked = true;
                jointer.SetActive(true);          
            }
            else
            {
                zhuzi.GetComponent<RotateAction>().isStucked = false;
                jointer.SetActive(false);
            }
        }

        // The clip stops on release and starts again only when a later drag changes Z.
        if (_audioSource.isPlaying)
        {
            _audioSource.Stop();
        }
    }


    void Awake()
    {
        _trans = transform;
    }

    IEnumerator OnMouseDown()
    {
        // Any press stops the blink and restores the colour and hint, even when the block is
        // disabled and cannot be dragged.
        if (blinkThread != null)
        {
            StopCoroutine(blinkThread);
            GetComponent<Renderer>().material.SetColor("_Color", originColor);
            blinkThread = null;
            
            hintWords.SetActive(false);
        }

        if (isDisabled)
            yield break;

        // Keeping the block's screen depth and its offset from the cursor keeps the grab point
        // under the cursor, instead of jumping the block's centre to it.
        _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
        _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);

        while (Input.GetMouseButton(0))
        {
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;

            // Only the Z of the projected point is used, and it is clamped. For example, with minZ
            // 0 and a target of 2.3, destZ becomes 1.6.
            float destZ = _vec3TargetWorldSpace.z;
            if (destZ > maxZ) destZ = maxZ;
            if (destZ < minZ) destZ = minZ;

            float dz = destZ - _trans.position.z;
            _trans.position += new Vector3(0, 0, dz);

            // zhuzi is moved by the same delta rather than to the same position, so its own offset
            // from the block is kept.
            zhuzi.transform.position += new Vector3(0, 0, dz);


            if (dz!=0 &&  !_audioSource.isPlaying)
            {
                _audioSource.Play();
            }

            yield return new WaitForFixedUpdate();

        }
    }
}
