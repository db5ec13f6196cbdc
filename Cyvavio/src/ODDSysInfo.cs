/*
 * Debug page listing memory, resolution, DPI, CPU and GPU from DevInfo as five label and value
 * rows drawn by DrawItems, in the dictionary's enumeration order.
 */
using Cyvavio;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ODDSysInfo : ODDPage {

  public override void LoadInfo(DevInfo devInfo) {

    var staticNames = new Dictionary<string, string>() {
      { "System Memory", devInfo.SystemRAM },
      { "Screen Resolution", devInfo.SystemRes },
      { "Screen DPI", devInfo.SystemDPI },
      { "CPU", devInfo.SystemCPU },
      { "GPU", devInfo.SystemGPU }
    };

    List<string> labels = new List<string>();
    List<string> values = new List<string>();
    labels.AddRange(staticNames.Keys);
    values.AddRange(staticNames.Values);

    DrawItems(labels, values);
  }
}
