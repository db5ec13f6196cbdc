/*
 * When a drive engine context exists at start, prepares PrefabLoader and mounts the scene
 * director's root navigation under this object.
 */
using UnityEngine;
using Cyvavio;

[RequireComponent(typeof(AssetBundle))]
public class SceneLoader : MonoBehaviour {
  void Start() {
    DAS.Info("SceneLoader", "Start");

    if(DriveEngineContext.sInstance != null) {
      PrefabLoader.Initialize();

      SceneDirector.Instance.ApplySceneDirectorToTransform(transform);
    }
  }
}
