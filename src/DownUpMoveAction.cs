/*
 * Raises or lowers this cube by moveNums units when another collider rests on its face center, and
 * switches direction after each move. The isTriggered flag is cleared only on exit, so one stay
 * starts just one StartMove coroutine. That coroutine lerps the cube and then refreshes the cached
 * face center.
 */
using UnityEngine;
using System.Collections;

public class DownUpMoveAction : MonoBehaviour
{

	public int moveNums=1;
	 
	CommonBasicCube cube;


	Vector3 facePoint;
	// Use this for initialization
	void Start()
	{
		cube = GetComponent<CommonBasicCube>();

		facePoint = GetComponent<CommonBasicCube>().getFaceCenter();
	}

	// Update is called once per frame
	void Update()
	{

	}

	bool isMoved = false;
	bool isTriggered = false;

	private void OnTriggerExit(Collider other)
	{
		isTriggered = false;
	}

	private void OnTriggerStay(Collider other)
	{
		Vector3 otherPosition = other.transform.position - CommonUtil.upDelta;

		if (!isTriggered && CommonUtil.IsVectorEquals(otherPosition, facePoint))
		{
			Debug.Log("==========OnTriggerStay==="+otherPosition.ToString()+", facePoint="+facePoint.ToString());
			isTriggered = true;

			if(other.name.Equals("公主")){
				other.GetComponent<CommonPlayerControl>().StopWalk();
			}
			
			StartCoroutine(StartMove());
		}
	}

	private  IEnumerator StartMove()
	{

		float time = 0f;
		// Direction alternates with isMoved: with moveNums 2, the first move goes up 2 over 2
		// seconds and the next goes down 2.
		Vector3 destPosition=Vector3.up*moveNums*(isMoved?-1:1)+transform.position;
		Vector3 startPosition = transform.position;

		while (true)
		{
			time += Time.deltaTime;
			Vector3 nextPosition = Vector3.Lerp(startPosition, destPosition, time / Mathf.Abs(moveNums));

			transform.position = nextPosition;

			cube.OnCubeTransformChange();

			if (time >= Mathf.Abs(moveNums))
			{
				isMoved = !isMoved;
				facePoint = cube.getFaceCenter();
				break;
			}

			yield return new WaitForFixedUpdate();
		}
	}

}
