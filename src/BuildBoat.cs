using UnityEngine;

/// <summary>
/// The end of the boat puzzle: when every panel is in its slot, the built boat appears.
/// </summary>
public class BuildBoat : MonoBehaviour
{
    public GameObject boat;

    public void OnBuildComplete()
    {
        boat.SetActive(true);
    }
}
