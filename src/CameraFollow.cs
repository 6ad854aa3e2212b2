using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public Transform target;
    /// <summary>
    /// Fraction of the remaining gap closed per second; at 5 and 60 fps the camera moves about 8%
    /// of the distance each frame.
    /// </summary>
    public float smoothing = 5f;

    Vector3 offset;

    /// <summary>
    /// The offset is fixed from the scene placement at start, so target must already be assigned.
    /// </summary>
    void Start()
    {

        // Calculate the initial offset.
        offset = transform.position - target.position;
    }


    void Update()
    {

        // Create a postion the camera is aiming for based on the offset from the target.
        Vector3 targetCamPos = target.position + offset;

        // Smoothly interpolate between the camera's current position and it's target position.
        transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
    }
}
