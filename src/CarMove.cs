using UnityEngine;

/// <summary>
/// Traffic car, on the root above its layer 9 collider. CarPooler starts it in a lane; it drives
/// with MoveForward until it is wrecked or handed back to the pool.
/// </summary>
public class CarMove : MonoBehaviour
{
    public int health = 100;
    public float laneWidth = 5;
    public float laneChangeSpeed = 3;
    int curHealth;
    bool wrecked;
    float targetX;
    MoveForward moveForward;
    Rigidbody rb;

    void Awake()
    {
        moveForward = GetComponent<MoveForward>();
        rb = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// One car in laneProb moves over one lane, toward the middle from an edge lane.
    /// </summary>
    public void StartCar(float speed, int lane)
    {
        curHealth = health;
        wrecked = false;
        rb.velocity = Vector3.zero;
        moveForward.speed = speed;
        moveForward.enabled = true;
        targetX = transform.position.x;
        if (Random.Range(0, GameManager.Instance.laneProb) == 0)
        {
            int lanes = GameManager.Instance.laneSpeeds.Length;
            int side = lane == 0 ? 1 : lane == lanes - 1 ? -1 : (Random.Range(0, 2) * 2 - 1);
            targetX += side * laneWidth;
        }
    }

    void Update()
    {
        if (wrecked)
        {
            return;
        }
        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(targetX, pos.x - laneChangeSpeed * Time.deltaTime, pos.x + laneChangeSpeed * Time.deltaTime);
        transform.position = pos;
    }

    /// <summary>
    /// True only on the hit that wrecks the car.
    /// </summary>
    public bool DecreaseHealth(int damage)
    {
        if (wrecked)
        {
            return false;
        }
        curHealth -= damage;
        if (curHealth > 0)
        {
            return false;
        }
        Wreck();
        return true;
    }

    public void HitByTank(Vector3 dir, float pow, int damage)
    {
        rb.AddForce(dir * pow, ForceMode.Impulse);
        DecreaseHealth(damage);
    }

    public void HitByMissile(Vector3 dir, float pow)
    {
        rb.AddForce(dir * pow, ForceMode.Impulse);
        if (!wrecked)
        {
            Wreck();
        }
    }

    void Wreck()
    {
        wrecked = true;
        moveForward.enabled = false;
        GameManager.Instance.IncreaseCrashes();
    }

    /// <summary>
    /// Parks the car at the pool place, inactive, for CarPooler to give again.
    /// </summary>
    public void TeleportContact()
    {
        rb.velocity = Vector3.zero;
        transform.position = new Vector3(-999, -999, -999);
        gameObject.SetActive(false);
    }
}
