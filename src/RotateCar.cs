/*
 * Eases the car's rotation each frame toward a yaw-and-roll angle taken from an on-screen slider
 * or the device's sideways tilt, with the source chosen once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateCar : MonoBehaviour
{
    public float smoothRot;
    private Transform _transform;
    private float acc;
    private float inputti;
    private bool analogOn;
    private Slider analogSlider;

    // Start is called before the first frame update
    void Start()
    {
        _transform = transform;
        if (GameManager.analogOn)
        {
            analogSlider = GameObject.Find("analogSlider").GetComponent<Slider>();
            analogOn = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (analogOn)
        {
            inputti = analogSlider.value;
        }
        else
        {
            inputti = Input.acceleration.x;
        }
        // Clamping to ±0.5 caps the target yaw and roll at ±10.5 degrees (0.5 × 21).
        acc = Mathf.Clamp(inputti, -0.5f, 0.5f);
        _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.Euler(0, acc * 21, acc * 21), smoothRot * Time.deltaTime);
    }
}
