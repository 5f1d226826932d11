/*
 * Lets the player drag this object along one axis with the mouse, within a range set in Start or
 * ResetInitPos, then snaps it to a whole-unit step on release. Each position change is passed as a
 * signed distance to every listener's DragMoveListener. UpdateCubes refreshes the child cubes and
 * the player's path. A sound plays while dragging and stops on release, and SetDisabled blocks new
 * drags and hides bashou.
 */
using System.Collections;
using UnityEngine;

public class DragCube : MonoBehaviour
{

	public GameObject[] listeners;
	public int moveOfCubeNums;
	public Vector3 moveDirection;
	public GameObject bashou;
	private Vector3 _vec3TargetScreenSpace;
	private Vector3 _vec3TargetWorldSpace;
	private Transform _trans;
	private Vector3 _vec3MouseScreenSpace;
	private Vector3 _vec3Offset;

	private float AFFINITY_SIZE=0.5f;

	/// <summary>
	/// Allowed range for the projection of the position onto moveDirection: with direction (1,0,0),
	/// x 2 and moveOfCubeNums 3, the range is 2 to 5.
	/// </summary>
	float maxPos = 0;
	float minPos = 0;

	AudioSource _audioSource;

	bool isDisabled = false;

	CommonBasicCube[] cubes;

	public CommonPlayerControl player;

	void Start()
	{
		Vector3 position = transform.position;

		_audioSource = gameObject.AddComponent<AudioSource>();
		AudioClip audioClip = Resources.Load<AudioClip>("audios/石头摩擦");
		_audioSource.loop = false;
		_audioSource.clip=audioClip;
		
		minPos = moveDirection.x * position.x + moveDirection.y * position.y + moveDirection.z * position.z;
		maxPos = moveOfCubeNums + minPos;


		cubes = GetComponentsInChildren<CommonBasicCube>();
	}

	public void ResetInitPos(){
		Vector3 position = transform.position;

		minPos = moveDirection.x * position.x + moveDirection.y * position.y + moveDirection.z * position.z;
		maxPos = moveOfCubeNums + minPos;
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnMouseUp()
	{

		float affinityPos = GetAffinityPos(_trans.position);

		// GetAffinityPos returns float.MinValue when no snap applies, so the object then stays
		// where the drag left it.
		if (affinityPos != float.MinValue)
		{
			Vector3 posBeforesMove = _trans.position;
			// Only an axis whose moveDirection component is exactly 1 takes the snapped value, so
			// this assumes a positive unit axis.
			_trans.position = new Vector3(moveDirection.x == 1 ? affinityPos : _trans.position.x, moveDirection.y == 1 ? affinityPos : _trans.position.y, moveDirection.z == 1 ? affinityPos : _trans.position.z);
			UpdateCubes();

			Vector3 posAfterMove = _trans.position;

			Vector3 moved = posAfterMove - posBeforesMove;
			float distance = moveDirection.x * moved.x + moveDirection.y * moved.y + moveDirection.z * moved.z;

			NotifyListeners(distance);
		}

		if (_audioSource.isPlaying )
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
		if (isDisabled)
			yield break;

		_vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
		_vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
		// Keeping this offset and the object's screen depth stops the object from jumping to the
		// cursor when the drag starts.
		_vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);

		while (Input.GetMouseButton(0))
		{
			_vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
			_vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;

			float currPos = moveDirection.x * _vec3TargetWorldSpace.x + moveDirection.y * _vec3TargetWorldSpace.y + moveDirection.z * _vec3TargetWorldSpace.z;

			if (currPos > maxPos)
				currPos = maxPos;

			if (currPos < minPos)
				currPos = minPos;

			Vector3 position = _trans.position;
			float posDistance = (currPos - (moveDirection.x * position.x + moveDirection.y * position.y + moveDirection.z * position.z));
			if (posDistance != 0)
			{
				// Listeners get each step before the object moves, as the same signed distance it
				// is about to travel.
				NotifyListeners(posDistance);

				_trans.position += moveDirection * posDistance;

				UpdateCubes();

				if (!_audioSource.isPlaying)
				{
					_audioSource.Play();
				}
			}

			yield return new WaitForFixedUpdate();
		}
	}

	void NotifyListeners(float distance)
	{
		for (int i = 0; i < listeners.Length; i++)
		{
			listeners[i].GetComponent<DragMoveListener>().OnDragMove(distance);
		}
	}

	float GetAffinityPos(Vector3 pos)
	{
		float currPos = moveDirection.x * pos.x + moveDirection.y * pos.y + moveDirection.z * pos.z;

		float extraPos = (currPos - minPos) % 1;
		Debug.Log("extraPos=="+extraPos);
		// With minPos 3, a position of 4.3 gives extraPos 0.3 and snaps down to 4, and 4.7 snaps
		// up to 5; exactly 4.5 passes neither test and is not snapped.
		int integerPos = (int)(currPos - minPos);

		bool isSnapped = false;

		if (extraPos < AFFINITY_SIZE)
		{
			currPos = minPos+integerPos;

			isSnapped = true;
		}
		else if ((1 - extraPos) < AFFINITY_SIZE)
		{
			currPos = minPos+integerPos+1;

			isSnapped = true;
		}

		if (isSnapped)
			return currPos;

		return float.MinValue;
	}

	void UpdateCubes()
	{
		for (int i = 0; i < cubes.Length; i++)
		{
			cubes[i].OnCubeTransformChange();
		}

      
		// The player's path is only updated when this object has child cubes.
		if(cubes.Length!=0){
			player.OnPathChange(cubes);
		}
	}


	public void SetDisabled(bool isDisabled){
		this.isDisabled=isDisabled;

		bashou.SetActive(!isDisabled);
	}
}
