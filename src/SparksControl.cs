/*
 * Turns emission on for 0.2 seconds per SetParticles call, then pushes this transform back onto
 * CarPooler's spark stack so it can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SparksControl : MonoBehaviour {

    ParticleEmitter pe;
    Transform trans;

    // Use this for initialization
    void Start () {
        pe = GetComponent<ParticleEmitter>();
        trans = transform;
	}
	
	public void SetParticles () {
        pe.emit = true;
        StartCoroutine("StopEmitting");
    }

    IEnumerator StopEmitting()
    {
        yield return new WaitForSeconds(0.2f);
        pe.emit = false;
        CarPooler.Instance.PushToSparkStack(trans);
    }
}
