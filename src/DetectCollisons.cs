/*
 * Handles the player's collisions. A hit from layer 9 ends the run: guns, movement, audio and
 * effects stop, the follow camera takes over, GameOver is called and the freed rigidbody is
 * knocked around. A tank spends up to five shields first. After the crash, later hits only replay
 * the crash sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetectCollisons : MonoBehaviour {
    PlayCrashes playCrash;
    public GameObject restartMenu;
    int crashes;
    public Text crashesTxt;
    Rigidbody rb;
    public float force;
    public CamereFollow cf;
    public RotateCar rc;
    public Button shootBtn;
    bool crashed = false;
    float dTime = 0.5f;
    float colliTime;
    public GameObject impactEffect;
    public GameObject[] particles;
    public GameObject smoke;
    public bool isTank;
    int tankCrashes;
    public int tankPow;
    public int turretDama;
    public GameObject[] shields;
    public GameObject shadow;
	
	
	void Start () {
        rb = GetComponent<Rigidbody>();
        // The scene needs an object named CARAUDIO with a PlayCrashes component, because every
        // crash sound goes through it.
        playCrash = GameObject.Find("CARAUDIO").GetComponent<PlayCrashes>();
        crashed = false;
	}
    private void OnCollisionEnter(Collision collision)
    {
        if (crashed)
        {
            // Limits repeat crash sounds to one every dTime (0.5 seconds) while the wreck keeps
            // bouncing.
            if (Time.time > colliTime)
            {
                playCrash.PlaySound(transform.position);
                colliTime = Time.time + dTime;
            }
            return;
        }
        if (collision.gameObject.layer == 9)
        {
            if (isTank)
            {
                // tankCrashes is used as an index into shields, so the array needs at least five
                // entries.
                if (tankCrashes < 5)
                {
                    shields[tankCrashes].SetActive(false);
                    tankCrashes++;
                    // The push direction points from this car toward the contact point, and the
                    // other car's CarMove is looked up on the collider's parent.
                    collision.transform.parent.GetComponent<CarMove>().HitByTank((collision.contacts[0].point - transform.position).normalized, tankPow, turretDama);
                    return;
                }
            }
            GetComponent<FireGuns>().StopFiring();
            smoke.SetActive(true);
            Instantiate(impactEffect, collision.contacts[0].point, Quaternion.identity);
            particles[0].SetActive(false);
            particles[1].SetActive(false);
            rc.enabled = false;
            cf.enabled = true;
            cf.transform.parent = null;
            GetComponent<AudioSource>().Stop();
            gameObject.GetComponent<MovePlayer>().enabled = false;
            GameManager.Instance.GameOver();
            // Clearing the constraints lets the impulses below spin the car about any axis.
            rb.constraints = RigidbodyConstraints.None;
            rb.AddForce(Vector3.forward * force * 1f, ForceMode.Impulse);
            rb.AddTorque(Vector3.right * force * 1f, ForceMode.Impulse);
            rb.AddTorque(Vector3.up * force * 1f, ForceMode.Impulse);
            rb.AddForce(Vector3.up * force * 0.5f, ForceMode.Impulse);
            playCrash.PlaySound(transform.position);
            colliTime = Time.time + dTime;
            crashed = true;
        }
        else if(collision.gameObject.layer == 11)
        {

        }
    }
}
