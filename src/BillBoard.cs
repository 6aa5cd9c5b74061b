using UnityEngine;

public class BillBoard : MonoBehaviour
{
    // 3D camera
    public Camera Camera3D
    {
        // Only set when Initialize receives a non-null camera.
        private get; set;
    }

    public void Initialize(Camera camera)
    {
        if (camera)
        {
            Camera3D = camera;
        }
    }

    // Face the camera
    void LateUpdate()
    {
        if (Camera3D)
        {
            var lookPosition = Camera3D.transform.position;

            // Keep our own height so that only Y rotation changes
            lookPosition.y = transform.position.y;

            // Rotating
            transform.LookAt(lookPosition);
        }
    }
}
