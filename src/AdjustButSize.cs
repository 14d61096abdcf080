using UnityEngine;

/// <summary>
/// Scales the car's control buttons by the screen height against the height the layout was made for.
/// </summary>
public class AdjustButSize : MonoBehaviour
{
    public Transform[] buttons;
    public float layoutHeight = 1920;

    public void Adjust()
    {
        float scale = Screen.height / layoutHeight;
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].localScale = buttons[i].localScale * scale;
        }
    }
}
