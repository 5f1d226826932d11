using UnityEngine;
using System.Collections;

/// <summary>
/// Clicking slides this block one unit into a free neighbouring slot. Once every tagged block sits
/// on its own slot, the boat build completes.
/// </summary>
public class TouchPanelMove : MonoBehaviour
{
	//所有的方槽
	private  GameObject[] items;
	Vector3[] slots=new Vector3[7];
	//移动方向
	private  Vector3 moveDirection;
	//正在滑入的槽，滑动时其它木块不能再移入
	private Vector3 destPos;


	public BuildBoat zaochuanAction;

	//触发时的声音播放器
	//"audios/石头摩擦"
	private AudioSource _audioSource;

	// Use this for initialization
	void Start () {
		items = GameObject.FindGameObjectsWithTag("SqureItem");
		for (int i = 0; i < items.Length; i++)
		{
			Debug.Log(items[i].name+"坐标点=="+items[i].transform.position.ToString());
		}
		// Slot 0 is a fixed world point. The other six are one-unit XZ offsets from it; for
		// example, slot 6 is two units along +X and one along -Z.
		slots[0] = new Vector3(17.898235f,1.8524146f,13.095154f);
		slots[1] = slots[0] + new Vector3(1f,0,0);
		slots[2] = slots[0] + new Vector3(0,0,-1f);
		slots[3] = slots[0] + new Vector3(1f,0,-1f);
		slots[4] = slots[0] + new Vector3(0,0, -2f);
		slots[5] = slots[0] + new Vector3(1f,0f,-2f);
		slots[6] = slots[0] + new Vector3(2f,0,-1f);

		_audioSource = this.gameObject.AddComponent<AudioSource>();
		AudioClip clip = Resources.Load<AudioClip>("audios/石头摩擦");
		_audioSource.loop = false;
		_audioSource.clip = clip;


	}
	

	// Update is called once per frame
	void Update () {
	}

	void OnMouseUp()
	{ 
		moveDirection=Vector3.zero;
	}


	//根据当前位置，计算出可以移动的方向
	Vector3 CalculateMoveDirection(){
		Vector3 curPos = this.transform.position;
		// Directions are tried in this order. The first one that lands on a slot with no block on
		// it or sliding into it wins; zero means the block cannot move.
		Vector3 []directions=
		{
			Vector3.forward,
			Vector3.back,
			Vector3.left,
			Vector3.right,
		};
		for (int i = 0; i < directions.Length; i++) {
			Vector3 direction = directions [i];

			//1.先判断是否移动后位置是否在槽中
			bool isSlot = false;
			Vector3 pos = (curPos + direction);
			for (int k=0;k<slots.Length;k++) {
				if (CommonUtil.IsXZEquals (pos, slots [k])) {
					isSlot = true;
					break;
				
				} else {
					isSlot = false;
				}
			}
			if (isSlot) {
				//2.判断该方向下是否有木块
				bool hasItem = false;
				for (int j = 0; j < items.Length; j++) {
					// A block still sliding already holds the slot it is heading for.
					if (CommonUtil.IsXZEquals (items[j].transform.position, pos) || CommonUtil.IsXZEquals (items[j].GetComponent<TouchPanelMove>().destPos, pos)) {
						hasItem = true;
						break;
					}

				}
				if (!hasItem) {
					return directions[i];
				}
			}
		}
		return Vector3.zero;
		
	}

	//判断游戏结束，打开下一个画框
	private void JudgeIsFinsh(){
		bool gameFinish = true;
		for (int i = 0; i < items.Length; i++) {
			// A block's name, minus the shown prefix, must parse to a 1-based slot number from 1
			// to 7. Any other name throws here.
			int slotIndex = int.Parse( items[i].name.Replace("船0", "")) - 1;
			if (!CommonUtil.IsXZEquals (items [i].transform.position , slots [slotIndex])) {
				gameFinish = false;
				break;
			}

		}
		if (gameFinish) {

			     zaochuanAction.OnBuildComplete();
			
		}

	}

	IEnumerator OnMouseDown()
	{
		moveDirection = CalculateMoveDirection();
		if (moveDirection == Vector3.zero) {
			yield break;
		}
		//经计算出的方向，的目标地点已经是固定的了
		destPos = transform.position+moveDirection;
		Vector3 startPos = transform.position;
		if(!_audioSource.isPlaying)
		    _audioSource.Play();


		//反正速度是已知的0.5秒
		float time = 0.0f;
		while (true)
		{
			time += Time.deltaTime;
			// Lerp clamps t at 1, so the last frame lands exactly on destPos even when time
			// overshoots 0.5 s.
			Vector3 pos = Vector3.Lerp(startPos, destPos, time / 0.5f);
			transform.position = pos;

			if (time >= 0.5f)
			{
				// Completion is checked only after a slide ends, so the final block's arrival is
				// what triggers the build.
				JudgeIsFinsh();
				break;
			}

			yield return new WaitForFixedUpdate();
		}

	}
}
