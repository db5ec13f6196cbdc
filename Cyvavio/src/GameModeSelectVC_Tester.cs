/*
 * Editor helper that polls every 0.2 seconds until the drive engine context exists. It then loads
 * the grid data and runs the view controller's transition-in, and it wires the load and clear
 * buttons to the grid.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using UnityEngine.Events;

[ExecuteInEditMode]
public class GameModeSelectVC_Tester : Cyvavio.BaseBehaviour
{
  public GameModeSelectVC vc;
  public Button buttonLoadJSON;
  public Button buttonClearData;

  /// <summary>
  /// Once set, this ends the polling loop.
  /// </summary>
  bool IsLoaded = false;

  void Start()
  {
    StartCoroutine(IsLoadedCoroutine());
  }

  IEnumerator IsLoadedCoroutine()
  {
    while (!IsLoaded)
    {
      IsLoadedDriveEngine();
      yield return new WaitForSeconds(0.2f);
    }
  }
  bool IsLoadedDriveEngine()
  {
    if (DriveEngineContext.sInstance != null)
    {
      vc.GridController.LoadData();
      vc.InternalWillTransitionIn();
      IsLoaded = true;
    }

    buttonLoadJSON.onClick.AddListener(delegate
    {
      vc.GridController.LoadData();
    });

    buttonClearData.onClick.AddListener(delegate
    {
      vc.GridController.ClearData();
    });

    return IsLoaded;

  }
}
