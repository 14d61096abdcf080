/*
 * Moves an object forward every frame and, while steering is allowed, slides it sideways from
 * device tilt or an on-screen slider, keeping its x inside limits chosen per level and car. Start
 * reads the car and level from GameManager to set the slide and steer multipliers and the x
 * limits, then starts the sound-polling coroutine. Update writes the position directly instead of
 * using physics forces. CheckAcc samples the same input twice, 0.15 s apart, and plays a random
 * screech clip when the input flips sharply.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MovePlayer : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares one forward speed, and other classes can change it.
    /// </summary>
    public static float speed = 100;
    public static bool touchingKaideLeft, touchingKaideRight;
    public float rotateSpeed, smoothRot;
    public bool canTurn = false;
    Rigidbody rb;
    Transform _transform;
    public float rotForce; 
    private float oldAcc, screechTresh = 0.08f;
    public AudioClip[] screeches;
    private AudioSource aSource;
    Vector3 newPos, moveVec = Vector3.zero;
    private float xSpeed, slideVar, rotVar;
    private float leftBarrier, rightBarrier;
    private float inputti, inputtib;
    private bool anaOn;
    Slider analogSlider;
    void Start()
    {
        _transform = transform;
        touchingKaideLeft = false;
        touchingKaideRight = false;
        rb = GetComponent<Rigidbody>();
        aSource = GetComponent<AudioSource>();
        anaOn = GameManager.analogOn;
        if (anaOn)
        {
            // The slider is looked up only in analog mode; Update and CheckAcc read it only under
            // the same flag.
            analogSlider = GameObject.Find("analogSlider").GetComponent<Slider>();
        }

        StartCoroutine(CheckAcc());

        // A car index outside 0 to 2 leaves both multipliers at 0, so xSpeed is clamped to 0 and
        // tilt steering adds nothing.
        switch (GameManager.curCar)
        {
            case 0:
                slideVar = 5.5f;
                rotVar = 0.85f;
                break;
            case 1:
                slideVar = 4f;
                rotVar = 1.2f;
                break;
            case 2:
                slideVar = 3f;
                rotVar = 1.2f;
                break;
        }

        // A level outside 1 to 4 leaves both limits at 0, so any move to a nonzero x is refused.
        switch (GameManager.Instance.levelNumber)
        {
            case 1:
                if(GameManager.curCar == 2)
                {
                    leftBarrier = -287.26f;
                    rightBarrier = -270.35f;
                }
                else
                {
                    leftBarrier = -288.34f;
                    rightBarrier = -269.38f;
                }
                break;
            case 2:
                if (GameManager.curCar == 2)
                {
                    leftBarrier = -287.54f;
                    rightBarrier = -269.95f;
                }
                else
                {
                    leftBarrier = -288.34f;
                    rightBarrier = -269.01f;
                }
                break;
            case 3:
                if (GameManager.curCar == 2)
                {
                    leftBarrier = -287.28f;
                    rightBarrier = -270.58f;
                }
                else
                {
                    leftBarrier = -288.14f;
                    rightBarrier = -269.69f;
                }
                break;
            case 4:
                if (GameManager.curCar == 2)
                {
                    leftBarrier = -286.39f;
                    rightBarrier = -269.52f;
                }
                else
                {
                    leftBarrier = -287.30f;
                    rightBarrier = -268.60f;
                }
                break;
        }
    }

    void Update()
    {
		if (canTurn)
		{
            if (anaOn)
            {
                inputti = analogSlider.value;
            }
            else
            {
                inputti = Input.acceleration.x;
            }
            // The push per frame is capped: input 0.05 adds 0.3, input 0.2 gives 1.2, which is cut
            // to 0.6. xSpeed carries over between frames and builds up to ±slideVar, for example
            // ±5.5 for car 0.
            xSpeed += Mathf.Clamp(inputti * 6f, -0.6f, 0.6f);
            xSpeed = Mathf.Clamp(xSpeed, -slideVar, slideVar);
            
			// change position
			newPos = _transform.position + _transform.right * Mathf.Clamp(inputti, -0.35f, 0.35f) * rotateSpeed * rotVar * Time.deltaTime;

            // The new x adds two parts: the tilt term along the object's right axis, capped at
            // ±0.35, and the accumulated xSpeed.
            moveVec.x = newPos.x + xSpeed * Time.deltaTime;
			// A step past either limit keeps the current x instead of clamping to the limit, so
			// the object stops sideways while xSpeed keeps its value.
			if (moveVec.x < leftBarrier || moveVec.x > rightBarrier) moveVec.x = _transform.position.x;
            // change moveVel
            moveVec.y = _transform.position.y;
            // At a speed of 100 the object gains 100 units of z per second, whether or not it can
            // turn.
            moveVec.z = transform.position.z + speed * Time.deltaTime;
			// move player	
			_transform.position = moveVec;
		}
		else
		{
			_transform.position = new Vector3(_transform.position.x, _transform.position.y, _transform.position.z + speed * Time.deltaTime);
		}
    }

    IEnumerator CheckAcc()
    {
        while (true)
        {
            if (anaOn)
            {
                inputtib = analogSlider.value;
            }
            else
            {
                inputtib = Input.acceleration.x;
            }
            oldAcc = inputtib;
            yield return new WaitForSeconds(0.15f);
            if (anaOn)
            {
                inputtib = analogSlider.value;
            }
            else
            {
                inputtib = Input.acceleration.x;
            }
            if (canTurn)
            {
                // The clip plays only when the sign flips past the threshold: -0.1 followed by 0.1
                // plays, but a start of exactly 0 never does.
                if (oldAcc < 0 && inputtib > screechTresh)
                {
                    aSource.PlayOneShot(screeches[Random.Range(0, screeches.Length)]);
                }
                else if (oldAcc > 0 && inputtib < -screechTresh)
                {
                    aSource.PlayOneShot(screeches[Random.Range(0, screeches.Length)]); 
                }
            }
        }
    }
   
}
