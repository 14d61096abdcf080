/*
 * Drives one vehicle weapon of three kinds. Pressing fire starts a FireAway coroutine that
 * raycasts from firePlace on a fixed rhythm, damages cars it hits and drains the ammo bar held in
 * filled. Releasing the button, or emptying the bar, stops that coroutine and starts the Reloading
 * coroutine, which refills the bar. Start loads saved damage levels for the selected gun. The
 * reloading flag and the two stored coroutine references are shared by these methods: starting to
 * fire cancels a refill in progress, and a stop does not start a second refill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FireGuns : MonoBehaviour {

    private bool pressed;
    public AudioClip mgShot;
    public AudioClip turretShot;
    public AudioSource aSource;

    public GameObject sparks;

    public Transform firePlace;

    public Animator minigunAnim;
    public Animator cannonAnim;

    public ParticleSystem muzzle;

    private Transform _transform;

    /// <summary>
    /// StopCoroutine stops a coroutine only through the same IEnumerator instance that was started,
    /// so each start stores its fresh iterator here.
    /// </summary>
    private IEnumerator fireCR;
    private IEnumerator reloadCR;

    public GameObject explosion;
    public GameObject tankExp;

    public LayerMask maski;

    public Image minigunImg;
    /// <summary>
    /// Ammo bar from 0 to 1, lowered by shots and raised by reloading; minigunImg displays it for
    /// every gun type.
    /// </summary>
    private float filled = 1;
    private float time = 0.01f;
    public enum Gun
    {
        minigun,
        mg,
        tankcannon
    }

    public Gun curGun;

    private bool reloading;

    void Start () {
        _transform = this.transform;
        pressed = false;

        // With an iterator assigned here, the StopCoroutine calls in StartFiring and StopFiring
        // always receive a reference, even before anything has run.
        fireCR = FireAway();
        reloadCR = Reloading();

        switch (curGun)
        {
            case Gun.minigun:
                if (PlayerPrefs.HasKey("minigunDamage"))
                {
                    miniDama = PlayerPrefs.GetInt("minigunDamage");
                }
                break;

            case Gun.mg:
                if (PlayerPrefs.HasKey("cannonDamage"))
                {
                    cannonDama = PlayerPrefs.GetInt("cannonDamage");
                }
                break;
            case Gun.tankcannon:
                if (PlayerPrefs.HasKey("turretDamage"))
                {
                    turretDama = PlayerPrefs.GetInt("turretDamage");
                    // The saved turret damage also picks the blast radius: 125 gives 10, 150 gives
                    // 13 and 200 gives 16. Any other saved value keeps the default radius of 8.
                    switch (PlayerPrefs.GetInt("turretDamage"))
                    {
                        case 125:
                            turretRad = 10;
                            break;
                        case 150:
                            turretRad = 13;
                            break;
                        case 200:
                            turretRad = 16;
                            break;
                    }
                }
                break;
        }
    }
	
    /// <summary>
    /// Handler for both press and release. A release while reloading is true skips StopFiring, so
    /// the refill that began when the bar ran dry keeps running as it was.
    /// </summary>
    public void SetButton(bool down)
    {
        if (down)
        {
            StartFiring();
        }
        else
        {
            if (!reloading)
            {
                StopFiring();
            }
        }
    }

    /// <summary>
    /// Each press starts a new FireAway and cancels any refill, so the bar stays at its current
    /// level. A press does nothing below the start threshold: 0.1 for the minigun and mg, and 0.5
    /// for the tank cannon, whose single shot costs 0.5.
    /// </summary>
    private void StartFiring()
    {
        switch (curGun)
        {
            case Gun.minigun:
                if (filled < 0.1f)
                {
                    return;
                }
                fireCR = FireAway();
                StartCoroutine(fireCR);
                aSource.Play();
                // Only the minigun drives its animation and muzzle effect here; the mg and tank
                // cannon play their muzzle and shot sound per shot inside FireAway.
                minigunAnim.SetBool("firing", true);
                muzzle.Play();
                reloading = false;
                StopCoroutine(reloadCR);
                break;

            case Gun.mg:
                if (filled < 0.1f)
                {
                    return;
                }
                fireCR = FireAway();
                StartCoroutine(fireCR);
                aSource.Play();
                reloading = false;
                StopCoroutine(reloadCR);
                break;
            case Gun.tankcannon:
                if (filled < 0.5f)
                {
                    return;
                }
                fireCR = FireAway();
                StartCoroutine(fireCR);
                aSource.Play();
                reloading = false;
                StopCoroutine(reloadCR);
                break;
        }
    }

    /// <summary>
    /// Public so FireAway can call it when the bar runs dry. The fire coroutine is stopped first. A
    /// refill starts only if none is running, and a fresh Reloading iterator is stored so a later
    /// StartFiring can stop it.
    /// </summary>
    public void StopFiring()
    {
        switch (curGun)
        {
            case Gun.minigun:
            StopCoroutine(fireCR);
            aSource.Stop();
                minigunAnim.SetBool("firing", false);
                muzzle.Stop();
                if (!reloading)
                {
                    reloading = true;
                    reloadCR = Reloading();
                    StartCoroutine(reloadCR);
                }
                break;

            case Gun.mg:
                StopCoroutine(fireCR);
                if (!reloading)
                {
                    reloading = true;
                    reloadCR = Reloading();
                    StartCoroutine(reloadCR);
                }
                break;
            case Gun.tankcannon:
                StopCoroutine(fireCR);
                if (!reloading)
                {
                    reloading = true;
                    reloadCR = Reloading();
                    StartCoroutine(reloadCR);
                }
                break;
        }
    }

    /// <summary>
    /// Adds 0.05 to the bar per step until it reaches 1, with a step delay set per gun type. From
    /// empty that takes 20 steps: about 2 s for the minigun (0.1 s), 3.4 s for the mg (0.17 s) and
    /// 3.6 s for the tank cannon (0.18 s). Clearing reloading at the end lets the next release call
    /// StopFiring again.
    /// </summary>
    IEnumerator Reloading()
    {
        switch (curGun)
        {
            case Gun.minigun:

                while (filled < 1)
                {
                    yield return new WaitForSeconds(0.1f);
                    filled += 0.05f;
                    minigunImg.fillAmount = filled;
                }
                reloading = false;
                break;
            case Gun.mg:
                
                while (filled < 1)
                {
                    yield return new WaitForSeconds(0.17f);
                    filled += 0.05f;
                    minigunImg.fillAmount = filled;
                }
                reloading = false;
                break;
            case Gun.tankcannon:
                while (filled < 1)
                {
                    yield return new WaitForSeconds(0.18f);
                    filled += 0.05f;
                    minigunImg.fillAmount = filled;
                }
                reloading = false;
                break;
        }
    }

    int miniDama=11;
    int cannonDama=25;

    int turretDama = 100;

    int turretRad = 8;

    Collider[] colliders;

    public float tankPow;

    GameObject sparksGO;
    
    /// <summary>
    /// Endless loop firing one shot per pass. It ends through StopCoroutine on fireCR, or through
    /// yield break after the mg or tank cannon empties the bar.
    /// </summary>
    IEnumerator FireAway()
    {
        while (true)
        {
            switch (curGun)
            {
                // The minigun waits before each shot: 0.1 s per shot at 0.05 of the bar each, so a
                // full bar gives 20 shots over about 2 s.
                case Gun.minigun:
                {
                    yield return new WaitForSeconds(0.1f);
                    RaycastHit hit;
                    // Only colliders on layer 9 count as hits, and the parent of each is expected
                    // to carry a CarMove.
                    if(Physics.Raycast(firePlace.position, firePlace.forward, out hit, Mathf.Infinity, maski))
                    {
                        if(hit.collider.gameObject.layer == 9)
                        {
                            // A spark appears on every layer-9 hit; the explosion effect is added
                            // only when DecreaseHealth returns true.
                            CarPooler.Instance.GiveSpark(hit.point, hit.collider.transform);
                            if (hit.collider.transform.parent.GetComponent<CarMove>().DecreaseHealth(miniDama))
                            {
                                CarPooler.Instance.GiveExp(hit.point);
                            }
                        }
                    }
                    filled -= 0.05f;
                    minigunImg.fillAmount = filled;
                    if(filled <= 0)
                    {
                        StopFiring();
                    }
                    break;
                }
                
                // The mg fires first and then waits 0.3 s. At 0.08 per shot, a full bar runs out
                // on the 13th shot (1 − 13 × 0.08 = −0.04).
                case Gun.mg:
                {
                    cannonAnim.SetTrigger("fire");
                    aSource.PlayOneShot(mgShot);
                    muzzle.Play();
                    RaycastHit hit;
                    if (Physics.Raycast(firePlace.position, firePlace.forward, out hit, Mathf.Infinity, maski))
                    {
                        if (hit.collider.gameObject.layer == 9)
                        {
                            CarPooler.Instance.GiveSpark(hit.point, hit.collider.transform);
                            if (hit.collider.transform.parent.GetComponent<CarMove>().DecreaseHealth(cannonDama))
                            {
                                CarPooler.Instance.GiveExp(hit.point);
                            }
                        }
                    }
                    filled -= 0.08f;
                    minigunImg.fillAmount = filled;
                    yield return new WaitForSeconds(0.3f);
                    if(filled <= 0)
                    {
                        StopFiring();
                        yield break;
                    }
                    break;
                }
                
                // The tank cannon's blast reaches every layer-9 collider within turretRad of the
                // impact and pushes each one away from the impact point along the normalized
                // offset. A car with several such colliders receives one HitByTank call per
                // collider.
                case Gun.tankcannon:
                {
                    aSource.PlayOneShot(turretShot);
                    muzzle.Play();
                    RaycastHit hit;
                   
                    if (Physics.Raycast(firePlace.position, firePlace.forward, out hit, Mathf.Infinity, maski))
                    {
                        Instantiate(tankExp, hit.point, Quaternion.identity);

                        // OverlapSphere is called without maski, so the layer test below is the
                        // only filter on its results.
                        colliders = Physics.OverlapSphere(hit.point, turretRad);
                        
                        for (int i = 0; i < colliders.Length; i++)
                        {
                            if (colliders[i].gameObject.layer == 9)
                            {
                                colliders[i].transform.parent.GetComponent<CarMove>().HitByTank((colliders[i].transform.position - hit.point).normalized, tankPow, turretDama);
                            }
                        }
                    }
                    // Half the bar per shot: a full bar allows two shots a second apart. After the
                    // second shot the bar is exactly 0, and firing stops.
                    filled -= 0.5f;
                    minigunImg.fillAmount = filled;
                    yield return new WaitForSeconds(1.0f);
                    if(filled <= 0)
                    {
                        StopFiring();
                        yield break;
                    }
                    break;
                }
            }
        }
    }
}
