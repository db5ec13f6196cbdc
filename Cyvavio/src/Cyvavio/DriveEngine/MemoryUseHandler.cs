/*
 * Polls the asset service for app memory usage. The constructor subscribes to its update event and
 * asks once, and the callback keeps the latest and the highest value. Every 30 seconds Update
 * reports both through DAS.Event, clears them and asks again.
 */
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio.DriveEngine {
  public class MemoryUseHandler : IRunLoopHandler {
    public const float UPDATE_INTERVAL = 30;
    private uint _MemoryUsage = 0;
    private uint _MaxMemoryUsage = 0;
    private float _TimeUntilNextReport = UPDATE_INTERVAL;
    private int _LastTickMs;

    public MemoryUseHandler() {
      _LastTickMs = Environment.TickCount;
      ApplicationServices.AssetService.OnAppMemoryUsageUpdated += UpdateAppMemoryUsage;
      ApplicationServices.AssetService.RequestAppMemoryUsage();
    }

    void IRunLoopHandler.Update() {
      int curTickMs = Environment.TickCount;
      // The tick difference divided by 1000 gives seconds, the unit counted down in
      // _TimeUntilNextReport.
      float deltaMs = (curTickMs - _LastTickMs) / 1000f;
      _LastTickMs = curTickMs;

      _TimeUntilNextReport -= deltaMs;
      if (_TimeUntilNextReport <= 0) {
        // Only send report if memory usage has been checked
        if (_MemoryUsage > 0) {
          DAS.Event("app.perf.memoryusage", _MemoryUsage.ToString(), new Dictionary<string, string> { { "$data", _MaxMemoryUsage.ToString() } });
        }

        // Reset values and request new memory usage
        _MemoryUsage = 0;
        _MaxMemoryUsage = 0;
        ApplicationServices.AssetService.RequestAppMemoryUsage();
        _TimeUntilNextReport = UPDATE_INTERVAL;
      }
    }

    private void UpdateAppMemoryUsage(uint memoryUsageMB) {
      _MemoryUsage = memoryUsageMB;
      // Update zeroes the max together with the latest value, so the max only grows within one
      // reporting window.
      if (_MemoryUsage > _MaxMemoryUsage) {
        _MaxMemoryUsage = _MemoryUsage;
      }
    }
  }
}
