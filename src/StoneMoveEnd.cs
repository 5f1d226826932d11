using UnityEngine;

/// <summary>
/// Holds a GameLogic reference; OnGameStart does nothing.
/// </summary>
public class StoneMoveEnd : MonoBehaviour
{
    public GameLogic game;
    // Use this for initialization
    void Start () {
		
	}

    public void OnGameStart()
    {
        
    }
    // Update is called once per frame
    void Update () {
		
	}
}
