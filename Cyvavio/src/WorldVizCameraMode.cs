/*
 * Each click on the parent button switches the native world view camera between a 2D and a 3D
 * projection, passing the current pixel size of WorldVizCameraBSScene.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

////
///   Script to modify the camera to do either 2D rasterized rendering or 3D rendering
////
public class WorldVizCameraMode : MonoBehaviour
{
    [DllImport("DriveEngine")]
    private static extern void UnitySetWorldVizCamera2D(int viewportWidth, int viewportHeight);
    [DllImport("DriveEngine")]
    private static extern void UnitySetWorldVizCamera3D(int viewportWidth, int viewportHeight, float fieldOfView);

    public Camera WorldVizCameraBSScene;

    /// <summary>
    /// Starts at 1, so the first click switches to mode 2, which is 3D with a field of view of 60,
    /// and the next click goes back to 2D.
    /// </summary>
    private int mode = 1;

    void Start()
    {
        Button button = GetComponentInParent<Button>();

        if (button == null)
        {
            DAS.Error("WorldVizCameraSwitch.BadParent", "This script can only be assigned to buttons");
        }
        else
        {
            button.onClick.AddListener(() =>
            {
                OnClick();
            });
        }
    }

    public void OnClick()
    {
        mode = mode == 1 ? 2 : 1;
        int width = WorldVizCameraBSScene.pixelWidth;
        int height = WorldVizCameraBSScene.pixelHeight;
        if (mode == 1)
        {
            UnitySetWorldVizCamera2D(width, height);
        }
        else
        {
            UnitySetWorldVizCamera3D(width, height, 60.0f);
        }
    }
}
