/*
 * Trigger that notifies RoadManager when the player layer (8) enters, ignoring further entries for
 * 2 seconds after each accepted one.
 */
using UnityEngine;

public class ShiftRoad : MonoBehaviour
{

    public Transform roadPart;
    public int roadNmbr;
    float timeDelay;

    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8 && Time.time > timeDelay)
        {
            RoadManager.Instance.RoadCheckEntered();
            timeDelay = Time.time + 2;
        }
    }
}
