/*
 * Drives a fired missile. It plays its launch clip, flies straight along its own forward axis at
 * missileSpeed, and destroys itself after five seconds or on its first trigger contact. On contact
 * it requests an explosion from CarPooler at its position, and a car on layer 9 is pushed by
 * HitByMissile along the direction from the missile to the car, with force expPow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class HomingMissile : MonoBehaviour {

    public GameObject explosion;
    public AudioClip launch;
    public AudioClip[] clips;
    AudioSource asource;
    public float expRad= 6, expPow = 5000;
    public float missileSpeed;
    Transform _transform;
    Rigidbody _rigidbody;
    Vector3 targetXYZ;
    public Transform zombie;
    public float lookSpeed;
    
    public float launchForce;
    
    Collider[] colliders;
    bool collided=false;
    bool isHit;
    TextMeshProUGUI  missileDist;
    IEnumerator cr;
    bool setTime = false;
    // Use this for initialization
    void Start()
    {
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody>();
        asource = GetComponent<AudioSource>();
        asource.PlayOneShot(launch);
        Destroy(gameObject, 5);
    }

    // Update is called once per frame
    void Update()
    {

        _transform.Translate(Vector3.forward * Time.deltaTime * missileSpeed);

    }

    void TargetLocked()
    {
        if (zombie)
        {
            targetXYZ = new Vector3(zombie.position.x, zombie.position.y, zombie.position.z);
            Quaternion rotation = Quaternion.LookRotation(targetXYZ - _transform.position);
            _transform.rotation = Quaternion.Slerp(_transform.rotation, rotation, Time.deltaTime * lookSpeed);
        }
    }


    IEnumerator CalcDist()
    {
        while (zombie)
        {
            missileDist.text = (int)Vector3.Distance(_transform.position, zombie.position) + "m";
            yield return new WaitForSeconds(0.1f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Destroy takes effect only at the end of the frame, so this flag keeps a second
        // overlapping trigger in the same frame from spawning another explosion.
        if (collided)
        {
            return;
        }
        collided = true;
        CarPooler.Instance.GiveExp(transform.position);
        if (other.gameObject.layer == 9)
        {
            isHit = true;
            MeshCollider mc = other.GetComponent<MeshCollider>();
            other.transform.parent.GetComponent<CarMove>().HitByMissile((mc.transform.position - transform.position).normalized, expPow);
        }
        Destroy(gameObject);

    }

}
