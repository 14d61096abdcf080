/*
 * Spawner for one lane. At Start it hides its own marker mesh and reads the lane speed from
 * GameManager.laneSpeeds, then loops forever asking CarPooler for a car at its position and
 * rotation. laneNmbr must be a valid index into laneSpeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnCar : MonoBehaviour {

    Vector3 origPos;
    Quaternion rot;
    Transform trans;
    public float offset;
    float speed;
    public int laneNmbr;
    bool right = true;
	
	void Start ()
    {
        origPos = transform.position;
        rot = transform.rotation;
        trans = transform;
        speed = GameManager.Instance.laneSpeeds[laneNmbr];
        StartCoroutine("GiveCar");
        GetComponent<MeshRenderer>().enabled = false;
    }

    IEnumerator GiveCar()
    {
        // A random initial delay of 0.5–3 seconds staggers the lanes. Before the race starts, the
        // loop polls every 0.5 seconds; after that, each car is followed by a random wait between
        // CarSpawnRate.minTime and maxTime.
        yield return new WaitForSeconds(Random.Range(0.5f, 3));
        while (true)
        {
            if (!GameManager.started){
                yield return new WaitForSeconds(0.5f);
                continue;
            }
            CarPooler.Instance.GiveCar(trans.position, trans.rotation, speed, laneNmbr);
            yield return new WaitForSeconds(Random.Range(CarSpawnRate.minTime, CarSpawnRate.maxTime));
        }
    }


}
