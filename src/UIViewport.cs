using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it possible to choose which rectangle of the screen it will be drawn into, and also have that rectangle be adjusted dynamically.
/// </summary>

[ExecuteInEditMode] 
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Initialize the camera.
	/// </summary>

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera's viewport rectangle on LateUpdate(). Late update is used to ensure that all objects on the screen have been updated first.
	/// </summary>

	void LateUpdate ()
	{
            if (topLeft != null && bottomRight != null)
            {
                if (topLeft.gameObject.activeInHierarchy)
                {
                    Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
                    Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
                    // Viewport units run 0–1 with y upward, so x comes from the top-left and y
                    // from the bottom-right. Example: tl (100,500), br (300,200) on 400x800 gives
                    // rect (0.25, 0.25, 0.5, 0.375).
                    Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
                    // Scaling by the height fraction keeps world scale equal to a full-screen
                    // camera of size fullSize.
                    float size = fullSize * rect.height;

                    if (rect != mCam.rect) mCam.rect = rect;
                    if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                    mCam.enabled = true;
                }
                else
                {
                    // An inactive frame hides this camera's output.
                    mCam.enabled = false;
                }
            }
	}
}
