/*
 * A pressure plate that sinks 0.12 units when something rests on it and rises back when the object
 * leaves. It notifies every listener after each finished move. Moves run as coroutines that wait
 * for each other through isMoving. Clicking the plate sends bindCube to its current cube.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoopTriggerButton : MonoBehaviour
{
	public CommonBasicCube bindCube;

	public GameObject[] listeners;
	float deltaMove = 0;
	float MOVE_DISTANCE = 0.12f;
	private AudioSource _audioSource;

	private bool isTriggered = false;
	// Set while the plate moves; a move waits for the one before it, so they never share deltaMove.
	private bool isMoving = false;
	void Start()
	{
		_audioSource = this.gameObject.AddComponent<AudioSource>();
		AudioClip clip = Resources.Load<AudioClip>("audios/石头摩擦_长");
		_audioSource.loop = false;
		_audioSource.clip = clip;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public bool IsPressedDown()
	{
		return isTriggered;
	}

	private void OnTriggerExit(Collider other)
	{
		if (isTriggered)
		{
			isTriggered = false;
			StartCoroutine(BeginMoveUp());
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (!isTriggered)
		{
			if (other.name.Equals("公主"))
			{
				// For the object named "公主", the plate triggers only when her position, lowered by
				// CommonUtil.upDelta, lines up with the plate in x and z. Any other collider
				// triggers the plate at once.
				Vector3 destPos = other.transform.position - CommonUtil.upDelta;
				if (CommonUtil.IsXZEquals(this.transform.position, destPos))
				{
					isTriggered = true;
					_audioSource.Play();
					StartCoroutine(BeginMoveDown());
				}
			}
			else
			{
				isTriggered = true;
				_audioSource.Play();
				StartCoroutine(BeginMoveDown());
			}
		}
	}

	public void TriggerListeners()
	{
		for (int i = 0; i < listeners.Length; i++)
		{
			// Every listener needs a component that implements TriggerButtonReceiver. The
			// listeners are called after both the down move and the up move.
			listeners[i].GetComponent<TriggerButtonReceiver>().OnBtnPressed(this.gameObject);
		}
	}

	IEnumerator BeginMoveUp()
	{
		while (isMoving)
		{
			yield return new WaitForFixedUpdate();
		}
		isMoving = true;
		deltaMove = 0;
		while (true)
		{
			if (deltaMove >= MOVE_DISTANCE)
			{
				isMoving = false;
				TriggerListeners();
				break;
			}
			else
			{
				// At 0.5 units/s the 0.12 travel takes about 0.24 s, and the last step can go
				// slightly past it.
				deltaMove += Time.deltaTime * 0.5f;
				transform.Translate(Vector3.up * Time.deltaTime * 0.5f);
			}
			yield return new WaitForFixedUpdate();
		}
	}
	IEnumerator BeginMoveDown()
	{
		while (isMoving)
		{
			yield return new WaitForFixedUpdate();
		}
		isMoving = true;
		deltaMove = 0;
		while (true)
		{
			if (deltaMove >= MOVE_DISTANCE)
			{
				isMoving = false;
				TriggerListeners();
				break;
			}
			else
			{
				deltaMove += Time.deltaTime * 0.5f;
				transform.Translate(Vector3.down * Time.deltaTime * 0.5f);
			}
			yield return new WaitForFixedUpdate();
		}
	}

	void OnMouseUpAsButton()
	{
		bindCube.GoToCurrentCube();
	}

}
