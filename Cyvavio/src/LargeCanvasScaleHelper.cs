/*
 * Points the assigned canvas at the scene's main camera once, when the component starts.
 */
using UnityEngine;

public class LargeCanvasScaleHelper : MonoBehaviour
{
    [SerializeField]
    private Canvas _MyCanvas;

    // Use this for initialization
    void Start()
    {
        _MyCanvas.worldCamera = Camera.main;
    }
}
