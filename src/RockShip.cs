using UnityEngine;

public class RockShip : MonoBehaviour {

    public float speed;
    public float waveLength = 0.02f;
    float deltaTime;

    void Start () {
		
	}
	
	/// <summary>
	/// Stepping by waveLength each physics tick makes the cosine swing at a fixed rate, giving a
	/// steady rocking motion.
	/// </summary>
	void FixedUpdate () {
        deltaTime += waveLength;
        transform.Rotate(Vector3.forward * 0.02f * Mathf.Cos(deltaTime)*speed);
    }
}
