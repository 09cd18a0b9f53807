using UnityEngine;

/// <summary>
/// Camera that adjusts its rect to cover the screen area between two world-space corners.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Camera used to project the corners onto the screen.
    /// </summary>

    public Camera sourceCamera;

    /// <summary>
    /// Top-left corner of the viewport.
    /// </summary>

	public Transform topLeft;

    /// <summary>
    /// Bottom-right corner of the viewport.
    /// </summary>

	public Transform bottomRight;

    /// <summary>
    /// Orthographic size of your scene if the viewport is at its full size.
    /// </summary>

	public float fullSize = 1.0f;

	Camera mCam;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right corner gives the rect's bottom edge. With
			// an 800x600 screen, tl at (200,450) and br at (600,150), the rect is (0.25, 0.25,
			// 0.5, 0.5).
			Rect rect = new Rect(tl.x/Screen.width, br.y/Screen.height, (br.x - tl.x)/Screen.width, (tl.y - br.y)/Screen.height);
			// The orthographic size shrinks with the viewport height, so content keeps its scale.
			// A fullSize of 1 at half height gives 0.5.
			float h = fullSize * rect.height; 

			// Values are assigned only when they change.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != h) mCam.orthographicSize = h;
		}
	}
}
