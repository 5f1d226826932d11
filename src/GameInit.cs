/*
 * Hides every object tagged RoadCube in OnGameEnter and shows them again, along with the optional
 * hint object, in StartGame. StartGame reuses the array that OnGameEnter filled, so OnGameEnter
 * must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameInit : MonoBehaviour
{
    GameObject[] cubes;
    public GameObject hitWords;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnGameEnter()
    {
        cubes = GameObject.FindGameObjectsWithTag("RoadCube");
        for (int i = 0; i < cubes.Length; i++)
        {
            cubes[i].SetActive(false);
        }
    }
    public void StartGame()
    {
        for (int i = 0; i < cubes.Length; i++)
        {
            cubes[i].SetActive(true);
        }
        if (hitWords != null)
        {
            hitWords.SetActive(true);
        }
    }
}
