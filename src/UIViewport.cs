using UnityEngine;

/// <summary>
/// Add this script to the camera you want to control the viewport of.
/// After doing this, all you have to do is specify the source camera
/// (the one used by the UIRoot) and define 2 transforms that act as the boundaries of the viewport.
/// An example would be to create 2 empty GameObjects and name them top-left and bottom-right,
/// and then position them however you want on the screen.
/// Lastly, drag these transforms onto the appropriate script properties.
/// After doing this, the camera will be moved to align itself with these transforms.
/// As you move them around, the camera will follow, changing its viewport in the process.
/// NOTE: This script does NOT scale proportionally.
/// Instead it's ideal for cases such as displaying a mini-map on the screen within a specific rectangle.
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

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Only the top-left marker's active state switches the camera on or off.
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Screen y grows upward, so the bottom-right marker gives the rect's minimum y.
                // For example, on a 1000x800 screen, tl (100,700) and br (400,300) give x 0.1, y
                // 0.375, w 0.3, h 0.5.
                Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
                    (br.x - tl.x) / Screen.width,
                    (tl.y - br.y) / Screen.height);

                // The orthographic size scales with the rect's height fraction, so fullSize 1 and
                // height 0.5 give 0.5.
                float size = fullSize * rect.height;

                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                mCam.enabled = true;
            }
            else
            {
                mCam.enabled = false;
            }
        }
    }
}
