/*
 * Waits for the drive engine context, shows a dev button only when dev features are enabled, and
 * on tap opens a tabbed debug panel built from titles and canvases. While the panel is open,
 * Update refreshes the connectivity icons, app version and device ID every 120 frames. The back
 * button closes the panel and stops the refresh.
 */
using Cyvavio;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ODDev : BaseBehaviour {
  // Animated Tab View
  public TabView DebugTabView;
  public DebugTab_DataSource DebugTabDataSource;

  private bool IsLoaded;

  public OverdriveButton devButton;
  public GameObject devPanel;

  public Text OS_val;
  public Text ID_val;
  public Text GameID;
  public Text AppRunID;
  public Text PushIOID;

  public OverdriveImage BLEIcon;
  public OverdriveImage WIFIcon;

  public Text DeviceResolution;
  public Text OSVersion;
  public Text DeviceID;
  public Text AppVers;
  public Text SystemRAM;
  public Text CPU;
  public Text GraphicsChip;

  private bool shouldGather = false;

  public List<String> titles = new List<String>();
  public List<GameObject> canvases = new List<GameObject>();

  void Start() {

    StartCoroutine(IsDevModeCoroutine());
  }

  /// <summary>
  /// Polls once per frame until IsDevMode succeeds, which happens as soon as
  /// DriveEngineContext.sInstance exists, whether or not dev features are on.
  /// </summary>
  private IEnumerator IsDevModeCoroutine() {
    while (!IsLoaded) {
      IsDevMode();
      yield return null;
    }
  }

  private bool IsDevMode() {
    if (!IsLoaded && DriveEngineContext.sInstance != null) {
      if (DriveEngineContext.sInstance.AreDevFeaturesEnabled()) {
        ShowDevButton();
      }
      IsLoaded = true;
    }

    return IsLoaded;
  }

  private void ShowDevButton() {
    devButton.gameObject.SetActive(true);
    devButton.onClick.AddListener(ShowDevPanel);
  }

  private void ShowDevPanel() {
    OS_val.text = SystemInfo.operatingSystem;

    devPanel.SetActive(true);
    devButton.gameObject.SetActive(false);
    shouldGather = true;

    // Builds one tab per title. DebugTab_DataSource reports as many items as there are canvases,
    // so titles and canvases are expected to line up by index.
    var items = new List<TabBarItem>();
    for (var i = 0; i < titles.Count; i++) {
      var tabItem = new TabBarItem();
      tabItem.TabTitle = titles[i];
      tabItem.ShouldShowBanner = false;
      items.Add(tabItem);
    }

    DebugTabDataSource.DebugTabItems = items;
    DebugTabDataSource.DebugCanvases = canvases;

    DebugTabView.OnTabBarBackButtonClicked += OnBackButtonPressed;
    DebugTabView.ReloadData();
  }

  private void OnBackButtonPressed() {
    devPanel.SetActive(false);
    devButton.gameObject.SetActive(true);
    shouldGather = false;
  }

  private void gatherData() {
    var info = new DevInfo(Context);

    // A radio that is unavailable keeps its color but drops to 25% alpha.
    if (info.HasBLE) {
      BLEIcon.color = new Color(BLEIcon.color.r, BLEIcon.color.g, BLEIcon.color.b, 1f);
    } else {
      BLEIcon.color = new Color(BLEIcon.color.r, BLEIcon.color.g, BLEIcon.color.b, 0.25f);
    }

    if (info.HasWifi) {
      WIFIcon.color = new Color(WIFIcon.color.r, WIFIcon.color.g, WIFIcon.color.b, 1f);
    } else {
      WIFIcon.color = new Color(WIFIcon.color.r, WIFIcon.color.g, WIFIcon.color.b, 0.25f);
    }

    AppVers.text = info.AppVersion;
    DeviceID.text = info.DeviceID;
  }

  void Update() {
    // frameCount modulo 120 limits the refresh to about once every two seconds at 60 fps.
    if (shouldGather && Time.frameCount % 120 == 0) {
      gatherData();
    }
  }
}
