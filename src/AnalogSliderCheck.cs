using UnityEngine;

public class AnalogSliderCheck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Checked only once at Start; later analogOn changes won't reshow it.
        if (GameManager.analogOn == false)
        {
            this.gameObject.SetActive(false);
        }
    }
}
