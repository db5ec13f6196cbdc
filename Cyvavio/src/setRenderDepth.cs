/*
 * Sets this object's material render queue from a configurable value at startup.
 */
using System;
using UnityEngine;

[Serializable]
public partial class setRenderDepth : MonoBehaviour
{
    public int thisDepth;

    public virtual void Start()
    {
        // Using material rather than sharedMaterial affects only this renderer's own instance.
        GetComponent<Renderer>().material.renderQueue = thisDepth;
    }
}
