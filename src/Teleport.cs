/*
 * Keeps a trigger volume dist units ahead of the player along z, keeping its own x and starting y,
 * and calls TeleportContact on each layer-9 car it touches. Initialize must set the player before
 * the first Update; GameManager.Awake does this.
 */
using UnityEngine;
public class Teleport : MonoBehaviour {

    Transform trans, playerTrans;
    Vector3 poolLoc = new Vector3(-999, -999, -999);
    Vector3 pos;
    public float dist;

	// Use this for initialization
	void Start () {
        trans = transform;
        pos = trans.position;
	}

    public void Initialize(Transform player){
        playerTrans = player;
    }
	
	// Update is called once per frame
	void Update () {
        pos.x = trans.position.x;
        pos.z = playerTrans.position.z + dist;
        trans.position = pos;

	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            other.transform.parent.GetComponent<CarMove>().TeleportContact();
        }

    }

    
}
