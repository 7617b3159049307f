/*
 * Each late frame, projects two marker transforms through the source camera and fits this camera's
 * viewport rect to the screen box between them. It scales orthographic size by the rect height so
 * content keeps its on-screen scale. Start must run first to cache the camera and fall back to the
 * main camera.
 */
using UnityEngine;
 
/// <summary>
/// Viewport camera replicates the behaviour of the Viewport widget: it adjusts its rect and size parameters to match the source camera's viewport.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft, bottomRight;
	public float fullSize = 1f;
 
	Camera mCam;
 
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
 
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 topLeftCameraPosition = sourceCamera.WorldToScreenPoint (topLeft.position);
			Vector3 bottomRightCameraPosition = sourceCamera.WorldToScreenPoint (bottomRight.position);
			// The rect origin is the top-left x and bottom-right y as screen fractions; on a
			// 1000x500 screen with markers at (100,400) and (600,150) this gives (0.1, 0.3, 0.5,
			// 0.5).
			Rect rect = new Rect (topLeftCameraPosition.x / Screen.width, bottomRightCameraPosition.y / Screen.height, (bottomRightCameraPosition.x - topLeftCameraPosition.x)/Screen.width, (topLeftCameraPosition.y - bottomRightCameraPosition.y)/Screen.height);
			float size = fullSize * rect.height;
 
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
