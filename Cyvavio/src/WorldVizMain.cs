/*
 * Drives a native world view renderer from a camera's post-render step. Until initialization
 * succeeds, each OnPostRender tries to initialize the plugin, which happens only under OpenGL.
 * After that, each frame draws a half-transparent quad when the camera clears depth only, then
 * issues the render event held in EventID. Awake separately switches the navigation canvas to
 * camera-space rendering on the UI camera when the navigation feature is enabled.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class WorldVizMain : MonoBehaviour {

    /// <summary>
    /// Event codes passed to the native render callback. INIT is issued once after successful
    /// initialization, and EventID is sent on every later frame.
    /// </summary>
    public static int WORLDVIZ_EVENT_ID_INIT = 100;
    public static int WORLDVIZ_EVENT_ID_RENDER_WORLD = 101;
    public static int WORLDVIZ_EVENT_ID_RENDER_TEXT = 102;

    [DllImport ("DriveEngine", EntryPoint="UnitySetWorldVizCameraViewport")]
    public static extern void UnitySetWorldVizCameraViewport(int viewportWidth, int viewportHeight);

    [DllImport ("DriveEngine", EntryPoint="UnitySetTextViewport")]
    public static extern void UnitySetTextViewport(float viewportWidth, float viewportHeight);

    [DllImport ("DriveEngine", EntryPoint="UnityInitWorldViz")]
    private static extern bool UnityInitWorldViz(float textViewportWidth, float textViewportHeight);

    [DllImport ("DriveEngine", EntryPoint="UnityGetRenderEventFunc")]
    private static extern System.IntPtr UnityGetRenderEventFunc();

    [SerializeField]
    private Material mat;
    private bool _InitializedPlugin = false;

    public int EventID = 0;

    void Awake()
    {
      if( Cyvavio.ApplicationServices.FeatureGate.IsFeatureEnabled( Cyvavio.DriveEngine.FeatureType.Navigation_System ) )
      {
        Canvas c = GameObject.Find("Navigation Canvas").GetComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceCamera;
        GameObject cam;
        // The assignment inside the condition relies on UnityEngine.Object's implicit bool
        // conversion, so the world camera is set only when the object was found.
        if(cam = GameObject.Find ("UI Camera"))
        {
          c.worldCamera = cam.GetComponent<Camera>();
        }
      }
    }

    private bool InitPlugin()
    {
        bool retVal = false;
        if(SystemInfo.graphicsDeviceVersion.StartsWith("OpenGL"))
        {
            DAS.Info("WorldVizMain.Start", "Initializing WorldViz with " + SystemInfo.graphicsDeviceVersion);
            float width = Screen.width;
            // The text viewport gets the full screen width and half its height; for example,
            // 1920x1080 gives 1920x540.
            float height = Screen.height * 0.5f;

            retVal = UnityInitWorldViz(width, height);
            if(retVal)
                {
                    GL.IssuePluginEvent(UnityGetRenderEventFunc(), WORLDVIZ_EVENT_ID_INIT);
                    Camera c = GetComponent<Camera>();

                    UnitySetWorldVizCameraViewport(c.pixelWidth, c.pixelHeight);
                }
        }
        else
        {
            DAS.Debug("WorldVizMain.Start", "Skipping WorldViz Init because GFX is not OpenGL: " + SystemInfo.graphicsDeviceVersion);
        }
        return retVal;
    }

    void CallPlugin ()
    {
        // InitPlugin is retried on every frame until it returns true, so without OpenGL it logs
        // every frame and never renders.
        if(!_InitializedPlugin)
        {
            _InitializedPlugin = InitPlugin();
        }
        else
        {
          mat.SetPass (0);

          Camera c = GetComponent<Camera>();
          // Only cameras that clear depth alone get the overlay. It is a full-viewport
          // orthographic quad in the camera's background colour at 0.5 alpha, drawn with mat's
          // first pass before the plugin event.
          if(c && c.clearFlags == CameraClearFlags.Depth)
          {
              GL.PushMatrix();
              GL.LoadOrtho();
              GL.Begin(GL.QUADS);
              Color color = new Color(c.backgroundColor.r, c.backgroundColor.g, c.backgroundColor.b, 0.5f);
              GL.Color( color );
              GL.Vertex3(0.0f, 0.0f, 0.0f);
              GL.Vertex3(0.0f, 1.0f, 0.0f);
              GL.Vertex3(1.0f, 1.0f, 0.0f);
              GL.Vertex3(1.0f, 0.0f, 0.0f);
              GL.End();
              GL.PopMatrix();
          }

          GL.IssuePluginEvent (UnityGetRenderEventFunc(), EventID);
      }
    }

    void OnPostRender()
    {
      CallPlugin();
    }
}
