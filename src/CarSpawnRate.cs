using UnityEngine;

/// <summary>
/// Parent of the lanes' SpawnCar markers. Keeps the group dist ahead of the player along z and holds
/// the spawn interval that every lane waits between two cars.
/// </summary>
public class CarSpawnRate : MonoBehaviour
{
    public static float minTime = 1, maxTime = 3;
    public float dist;
    Transform playerTrans;

    public void Initialize(Transform player)
    {
        playerTrans = player;
    }

    public void SetMin(float time)
    {
        minTime = time;
    }

    public void SetMax(float time)
    {
        maxTime = time;
    }

    void Update()
    {
        Vector3 pos = transform.position;
        pos.z = playerTrans.position.z + dist;
        transform.position = pos;
    }
}
