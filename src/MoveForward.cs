using UnityEngine;

public class MoveForward : MonoBehaviour
{
    // Start is called before the first frame update
    public float speed;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes speed a distance per second, whatever the frame rate.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

  
}
