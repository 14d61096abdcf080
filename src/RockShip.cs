/*
 * Rocks the object about its local z axis: each physics step advances phase by waveLength and
 * rotates by a cosine-scaled amount, so the tilt swings back and forth with an amplitude set by
 * speed.
 */
using UnityEngine;

public class RockShip : MonoBehaviour {

    public float speed;
    public float waveLength = 0.02f;
    float phase;

    void Start () {
		
	}
	
	void FixedUpdate () {
        phase += waveLength;
        transform.Rotate(Vector3.forward * 0.02f * Mathf.Cos(phase)*speed);
    }
}
