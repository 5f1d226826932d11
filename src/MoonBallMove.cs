using UnityEngine;

public class MoonBallMove : MonoBehaviour
{
    private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        // Looked up by name once; if no object has that name, Update throws.
        player = GameObject.Find("公主");
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dir = player.transform.position - transform.position;
        transform.Translate(dir.normalized * 6 * Time.deltaTime);
    }

    /// <summary>
    /// Any trigger contact destroys the ball, not only the player.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Destroy(gameObject);
    }
}
