/*
 * Clicking this object sends the bound cube to its current cube, and the object named 公主 entering
 * its trigger hides every road cube.
 */
using UnityEngine;

public class EndPoint : MonoBehaviour
{
    public GameObject crystalPoint;
    public BasicCube bindCube;

    // Use this for initialization
    void Start()
    {
    }

    private void OnMouseUpAsButton()
    {
        bindCube.GoToCurrentCube();
    }


    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.name.Equals("公主")){
            // Only currently active tagged objects are returned.
            GameObject[] roadCubes=GameObject.FindGameObjectsWithTag("RoadCube");

            for(int i=0;i<roadCubes.Length;i++){
                roadCubes[i].SetActive(false);
            }
        }
    }
}
