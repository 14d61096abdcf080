/*
 * Moves the camera from the camStart pose to the camPlay pose when the scene starts, easing
 * position and rotation each frame until it is within 0.1 units of camPlay.
 */
using UnityEngine;
using System.Collections;

public class CameraSlide : MonoBehaviour
{
    public Transform camStart;
    public Transform camPlay;
	Transform cameraTrans;
    public float smoothPos;
    public float smoothRot;
    void Start()
    {
        cameraTrans = transform;
        transform.position = camStart.position;
        transform.rotation = camStart.rotation;
        StartCoroutine(ZoomToCar());
       
    }

    IEnumerator ZoomToCar()
    {
        while ((cameraTrans.position - camPlay.position).sqrMagnitude > 0.01f)
        {
            // Raising the blend factor every frame speeds up the approach, so the easing finishes
            // instead of creeping ever closer.
            smoothPos = smoothPos + 0.01f;
            cameraTrans.position = Vector3.Slerp(cameraTrans.position, camPlay.position, Time.deltaTime * smoothPos);
            cameraTrans.rotation = Quaternion.Slerp(cameraTrans.rotation, camPlay.rotation,Time.deltaTime * smoothPos);
            yield return 0;
        }
    }
}
