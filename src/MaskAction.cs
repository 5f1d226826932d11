using UnityEngine;

public class MaskAction : MonoBehaviour
{
    public GameControl game;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Forwards to game, which must be assigned before this runs.
    /// </summary>
    public void EndScene()
    {
        game.OnSceneEnd();
    }
}
