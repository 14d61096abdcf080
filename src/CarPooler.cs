/*
 * Pools traffic cars, sparks and explosions, all instantiated in Awake at the off-road pool place.
 * GiveCar chooses the civilian or military list by two flags and reuses its first inactive car.
 * CarMove.TeleportContact parks and deactivates a car, which frees it again. Sparks move between a
 * stack and their holders. Explosions are reused in turn, so each new one may restart one that is
 * still playing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the traffic cars, sparks and explosions once and hands them out. A car is free while it is
/// parked inactive at the pool place; sparks come back through PushToSparkStack.
/// </summary>
public class CarPooler : MonoBehaviour
{
    static CarPooler instance;
    public GameObject[] civilianCars, militaryCars;
    public int copies = 4;
    public GameObject spark, explosion;
    public int sparkCount = 10, expCount = 5;
    List<CarMove> civilians = new List<CarMove>();
    List<CarMove> militaries = new List<CarMove>();
    Stack<Transform> sparks = new Stack<Transform>();
    ParticleSystem[] explosions;
    int nextExp;
    bool militaryOnly, militaryMix;
    PlayCrashes playCrash;
    Vector3 poolLoc = new Vector3(-999, -999, -999);

    public static CarPooler Instance
    {
        get
        {
            if (instance == null)
            {
                // The instance is found lazily on first use and then cached.
                instance = FindObjectOfType(typeof(CarPooler)) as CarPooler;
            }
            return instance;
        }
    }

    void Awake()
    {
        MakeCars(civilianCars, civilians);
        // Each prefab gets the number of copies set in the copies field. With one prefab each and
        // copies = 4, each list holds four cars.
        MakeCars(militaryCars, militaries);
        for (int i = 0; i < sparkCount; i++)
        {
            sparks.Push(Instantiate(spark, poolLoc, Quaternion.identity).transform);
        }
        explosions = new ParticleSystem[expCount];
        for (int i = 0; i < expCount; i++)
        {
            explosions[i] = Instantiate(explosion, poolLoc, Quaternion.identity).GetComponent<ParticleSystem>();
        }
    }

    void Start()
    {
        // CARAUDIO is found by name in Start, after every object of the scene exists.
        playCrash = GameObject.Find("CARAUDIO").GetComponent<PlayCrashes>();
    }

    void MakeCars(GameObject[] prefabs, List<CarMove> pool)
    {
        for (int i = 0; i < prefabs.Length; i++)
        {
            for (int j = 0; j < copies; j++)
            {
                GameObject car = Instantiate(prefabs[i], poolLoc, Quaternion.identity);
                car.SetActive(false);
                pool.Add(car.GetComponent<CarMove>());
            }
        }
    }

    public void SetMilitaryOnly(bool on)
    {
        militaryOnly = on;
    }

    public void SetMilitaryMix(bool on)
    {
        militaryMix = on;
    }

    /// <summary>
    /// Starts a free car of the current kind in the lane; none when that pool has no free car.
    /// </summary>
    public void GiveCar(Vector3 pos, Quaternion rot, float speed, int lane)
    {
        List<CarMove> pool = civilians;
        // Mixed traffic takes a military car on about half of the calls.
        if (militaryOnly || (militaryMix && Random.Range(0, 2) == 0))
        {
            pool = militaries;
        }
        // When every car in the list is active, no car is given and nothing signals it.
        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].gameObject.activeSelf)
            {
                pool[i].transform.position = pos;
                pool[i].transform.rotation = rot;
                pool[i].gameObject.SetActive(true);
                pool[i].StartCar(speed, lane);
                return;
            }
        }
    }

    public void GiveSpark(Vector3 point, Transform parent)
    {
        if (sparks.Count == 0)
        {
            // With every spark in use, the hit gets no spark.
            return;
        }
        Transform sparkTrans = sparks.Pop();
        sparkTrans.position = point;
        sparkTrans.parent = parent;
        sparkTrans.GetComponent<SparksControl>().SetParticles();
    }

    public void PushToSparkStack(Transform sparkTrans)
    {
        sparkTrans.parent = null;
        sparkTrans.position = poolLoc;
        sparks.Push(sparkTrans);
    }

    public void GiveExp(Vector3 point)
    {
        ParticleSystem exp = explosions[nextExp];
        // With expCount 5, the sixth call reuses explosion 0.
        nextExp = (nextExp + 1) % explosions.Length;
        exp.transform.position = point;
        exp.Play();
        playCrash.PlayExplosion(point);
    }
}
