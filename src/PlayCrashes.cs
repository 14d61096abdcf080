/*
 * Plays a random clip from one of three arrays through a single AudioSource. Crash and explosion
 * sounds first move the source to the event position, so they are heard from there. Each array
 * must be non-empty.
 */
using UnityEngine;

public class PlayCrashes : MonoBehaviour
{

    public AudioClip[] stops;
    public AudioClip[] crashes;
    public AudioClip[] exploses;
    AudioSource aSource;
    Transform trans;
    // Use this for initialization
    void Start()
    {
        aSource = GetComponent<AudioSource>();
        trans = transform;
    }

    public void PlayStopSound()
    {
        aSource.PlayOneShot(stops[UnityEngine.Random.Range(0, stops.Length)]);
    }

    public void PlaySound(Vector3 pos)
    {
        trans.position = pos;
        aSource.PlayOneShot(crashes[UnityEngine.Random.Range(0, crashes.Length)]);
    }

    public void PlayExplosion(Vector3 pos)
    {
        trans.position = pos;
        aSource.PlayOneShot(exploses[UnityEngine.Random.Range(0, exploses.Length)]);
    }

}
