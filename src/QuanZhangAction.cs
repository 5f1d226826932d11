using UnityEngine;
 
public class QuanZhangAction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Wave()
    {
        // This needs an Animation component on the same object with a clip of this name.
        GetComponent<Animation>().Play("权杖");
    }
 
  
}
