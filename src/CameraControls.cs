/*
 * Switches the main camera between four preset anchors by parenting it to one, zeroing its local
 * transform so it takes the anchor's pose, and setting that view's field of view. The side view is
 * used at start.
 */
using UnityEngine;

public class CameraControls : MonoBehaviour
{
    public Transform sideView;
    public Transform topView;
    public Transform cabView;
    public Transform overTheShoulderView;

    // Start is called before the first frame update
    void Start()
    {
        SetSideView();
    }

    private void SetParent(Transform view)
    {
        Camera.main.transform.SetParent(view);
    }

    private void SetCameraFOV(int fov)
    {
        Camera.main.fieldOfView = fov;
    }

    private void ResetCameraTransform()
    {
        // SetParent keeps the world position by default, so without this reset the camera would
        // not move to the new anchor.
        var t = Camera.main.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    public void SetSideView()
    {
        SetParent(sideView);
        ResetCameraTransform();
        // Fields of view are 60 for the side view, 65 for the top view and 75 for the cab and
        // over-the-shoulder views.
        SetCameraFOV(60);
    }

    public void SetTopView()
    {
        SetParent(topView);
        ResetCameraTransform();
        SetCameraFOV(65);
    }

    public void SetCabView()
    {
        SetParent(cabView);
        ResetCameraTransform();
        SetCameraFOV(75);
    }

    public void SetOverTheShoulderView()
    {
        SetParent(overTheShoulderView);
        ResetCameraTransform();
        SetCameraFOV(75);
    }
}
