using UnityEngine;

public class End6Game : MonoBehaviour,TriggerButtonReceiver {
    public GameControl game;
/// <summary>
/// A button press ends the level by showing the end mask.
/// </summary>
public void OnBtnPressed(GameObject btn) {
        game.ShowEndMask();

    }

void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
