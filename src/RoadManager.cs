using UnityEngine;

/// <summary>
/// Endless road: the parts lie one after another along z, and each ShiftRoad trigger the player
/// passes moves the rearmost part ahead of the frontmost.
/// </summary>
public class RoadManager : MonoBehaviour
{
    static RoadManager instance;
    public Transform[] roadParts;
    public float partLength;
    int rear;

    public static RoadManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(RoadManager)) as RoadManager;
            }
            return instance;
        }
    }

    public void RoadCheckEntered()
    {
        roadParts[rear].position += Vector3.forward * partLength * roadParts.Length;
        rear = (rear + 1) % roadParts.Length;
    }
}
