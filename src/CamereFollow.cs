/*
 * Keeps the camera chasing the player on each physics step, holding it 40 units away along its
 * current direction and 30 units above, while easing its rotation toward looking at the player.
 */
using UnityEngine;

public class CamereFollow : MonoBehaviour {
    public Transform player;
    public float offset;
    public float offsety;
    private Vector3 newPos = Vector3.zero;
    Transform _transform;
    private Vector3 pos;
    public float smoothFollow;
    public float smoothLook;
    public float res;
    float delta;
    void Start () {
        _transform = transform;
	}
    void Update2()
    {
        
    }

    void FixedUpdate()
    {
        delta = 0.02f;
        pos = player.position + (_transform.position - player.position).normalized * 40;
        newPos.x = pos.x;
        // Clamp always returns its lower bound here, so the height is the player's y plus 30; for
        // example, a y of 5 gives 35.
        newPos.y = Mathf.Clamp(player.position.y, player.position.y + 30, 9999);
        newPos.z = pos.z;
        _transform.position = Vector3.Lerp(_transform.position, newPos, delta * smoothFollow);
        _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.LookRotation(player.position - _transform.position), delta * smoothLook);
    }
}
