/*
 * When the parent button is clicked, turns a split-screen layout on or off that shows the world
 * view camera next to the UI. Showing it widens the root canvas reference width from 1920 to 3840
 * and tells the native renderer the scene camera's new pixel size. Hiding it turns the scene and
 * text cameras off, returns the UI camera to the full screen and restores 1920. OnDestroy also
 * restores 1920 if the root canvas still exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WorldVizCameraSwitch : MonoBehaviour
{
    public Camera MainCamera;
    public Camera UICamera;
    public Camera WorldVizCameraBSScene;
    public Camera WorldVizCameraBSText;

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
        // True when the scene camera is currently off, so this click shows it.
        bool wasEnabled = !WorldVizCameraBSScene.enabled;
        // Screen width in inches. For example, 1080 pixels at 400 dpi is 2.7, which is under 6, so
        // the small-screen layout is used.
        float width = (float)Screen.width / Screen.dpi;
        bool isSmallScreen = width < 6.0f;

        if (wasEnabled)
        {
            // Small screens lay the scene camera over the upper-left three quarters and clear only
            // depth, leaving the UI camera's rect unchanged. Larger screens also enable the text
            // camera and put the scene in the bottom-left quarter beside a bottom-right UI
            // quarter.
            if (isSmallScreen)
            {
                WorldVizCameraBSScene.enabled = true;
                WorldVizCameraBSScene.rect = new Rect(0.0f, 0.25f, 0.75f, 0.75f);
                WorldVizCameraBSScene.clearFlags = CameraClearFlags.Depth;
            }
            else
            {
                WorldVizCameraBSScene.enabled = true;
                WorldVizCameraBSText.enabled = true;

                WorldVizCameraBSScene.rect = new Rect(0.0f, 0.0f, 0.5f, 0.5f);
                WorldVizCameraBSScene.clearFlags = CameraClearFlags.SolidColor;
                UICamera.rect = new Rect(0.5f, 0.0f, 0.5f, 0.5f);
            }

            SetReferenceReloution(3840);
            // Called after the rect changes, so pixelWidth and pixelHeight reflect the new
            // viewport.
            WorldVizMain.UnitySetWorldVizCameraViewport(WorldVizCameraBSScene.pixelWidth, WorldVizCameraBSScene.pixelHeight);
        }
        else
        {
            WorldVizCameraBSScene.enabled = false;
            WorldVizCameraBSText.enabled = false;

            UICamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
            SetReferenceReloution(1920);
        }
    }

    void OnDestroy()
    {
        //If we're leaving this scene, reset the canvases to their original resolution
        //Destroy is processed prior to exiting this scene.
        if (GameObject.FindGameObjectWithTag("RootCanvas") != null)
        {
            SetReferenceReloution(1920);
        }
    }

    private void SetReferenceReloution(int width)
    {
        // Needs an object tagged RootCanvas that has a CanvasScaler. Only the x part of the
        // reference resolution changes.
        CanvasScaler cs = GameObject.FindGameObjectWithTag("RootCanvas").GetComponent<CanvasScaler>();
        Vector2 refRes = cs.referenceResolution;
        refRes.x = width;
        cs.referenceResolution = refRes;
    }
}
