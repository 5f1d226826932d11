/*
 * Pressure button that fires when a collider in its trigger stands directly above it: the
 * collider's position minus CommonUtil.upDelta must match this object on X and Z. It then plays a
 * stone-scrape clip and sinks until it has moved 0.12 units. After that it calls OnBtnPressed on
 * each listener and disables its own BoxCollider. Clicking the button calls GoToCurrentCube on the
 * bound cube.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 由玩家触发 
/// </summary>
public class TriggerButtonAction : MonoBehaviour {

    /// <summary>
    /// 默认是游戏主角原地跳动
    /// </summary>
    public CommonBasicCube bindCube;

    /// <summary>
    /// Total sink depth. At 0.5 units per second the descent takes about 0.24 seconds.
    /// </summary>
    private float MOVE_DISTANCE=0.12f;

    //移动过后触发其他对象的动作
    public GameObject []listeners;

    private float deltaMove=0;

    private AudioSource _audioSource;

    /// <summary>
    /// Set before the coroutine starts so that later OnTriggerStay calls cannot start a second
    /// sink.
    /// </summary>
    private bool isTriggered = false;

    // Use this for initialization
    void Start()
    {
        _audioSource = gameObject.AddComponent<AudioSource>();
        AudioClip clip = Resources.Load<AudioClip>("audios/石头摩擦_长");
        _audioSource.loop = false;
        _audioSource.clip = clip;

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnTriggerStay(Collider other)
    {

        if (!isTriggered)
        {
            Vector3 pos = other.transform.position - CommonUtil.upDelta;
            if (CommonUtil.IsXZEquals(this.transform.position, pos))
            {
                isTriggered = true;

                //触发时的声音播放器）
                _audioSource.Play();

                StartCoroutine(BeginMoveDown());
            }
        }
    }


    /// <summary>
    /// 当主角站在 方块上面 主动触发
    /// </summary>
    void OnMouseUpAsButton()
    {

        bindCube.GoToCurrentCube();

    }

    /// <summary>
    /// 开始下沉动作
    /// </summary>
    /// <returns></returns>
    IEnumerator BeginMoveDown()
    {

        while (true)
        {
            if(deltaMove>= MOVE_DISTANCE)
            {
                TriggerListeners();
                // With the collider off, no further trigger events reach this button.
                this.GetComponent<BoxCollider>().enabled = false;
                break;
            }


            // deltaMove grows by the same amount as the Translate below. The final step can
            // therefore pass 0.12 by up to one frame's movement.
            deltaMove += Time.deltaTime * 0.5f;
            this.transform.Translate(Vector3.down * Time.deltaTime * 0.5f, Space.World);
            yield return new WaitForFixedUpdate();

        }

    }


    /// <summary>
    /// 触发上升和下沉的动作
    /// </summary>
    public void TriggerListeners()
    {
        for (int i = 0; i < listeners.Length; i++)
        {
            // Each listener needs a component implementing TriggerButtonReceiver; if it has none,
            // GetComponent returns null and the call throws.
            listeners[i].GetComponent<TriggerButtonReceiver>().OnBtnPressed(this.gameObject);
        }
    }


}
