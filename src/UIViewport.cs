using UnityEngine;

/// <summary>
/// You can attach this script to a camera with an orthographic projection to have it fit inside a panel.
/// NOTE: You should never parent a UI camera to the panel as the anchoring will fail if you do.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Camera used to project the edges to the screen. Defaults to the main camera.
    /// </summary>

    public Camera sourceCamera;

    /// <summary>
    /// Optional top-left edge.
    /// </summary>

    public Transform topLeft;

    /// <summary>
    /// Optional bottom-right edge.
    /// </summary>

    public Transform bottomRight;

    /// <summary>
    /// Multiplier applied to the viewport's height to get the camera's orthographic size.
    /// </summary>

    public float fullSize = 1f;

    /// <summary>
    /// First cache the camera.
    /// </summary>

    Camera mCam;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        // Without both edges the camera keeps its current rect and size.
        if (topLeft != null && bottomRight != null)
        {
            Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so the rect's y comes from the bottom-right edge. Example: a
            // 1000x800 screen with v0 (100,700) and v1 (500,300) gives rect (0.1, 0.375, 0.4,
            // 0.5).
            Rect rect = new Rect(
                v0.x / Screen.width,
                v1.y / Screen.height,
                (v1.x - v0.x) / Screen.width,
                (v0.y - v1.y) / Screen.height);

            // Orthographic size follows the rect height, so fullSize 1 with height 0.5 gives size
            // 0.5.
            float size = fullSize * rect.height;

            // Assign only on change, so no write happens each frame.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
