/*
 * Measures the wall-clock time between successive run-loop Update calls. Once about 30 seconds of
 * frame time have built up, it sends the average and the longest frame time through DAS.Event and
 * starts a new window. Timing comes from Environment.TickCount, so each frame time has millisecond
 * resolution.
 */
using Cyvavio.DriveEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio.DriveEngine {
  public class FrameTimeHandler : IRunLoopHandler {
    public const float UpdateInterval = 30;
    private float MaxFrameTime = 0;
    private float TotalFrametime = 0;
    private int TotalFrames = 0;
    private float TimeUntilNextReport = UpdateInterval;
    private int LastTickMs;

    public FrameTimeHandler() {
      LastTickMs = Environment.TickCount;
    }

    private void Start() {
      TimeUntilNextReport = UpdateInterval;
      LastTickMs = Environment.TickCount;
    }

    void IRunLoopHandler.Update() {
      int curTickMs = Environment.TickCount;
      // The tick difference divided by 1000 gives seconds. The first call measures from
      // construction.
      float curFrameTime = (curTickMs - LastTickMs) / 1000.0f;
      LastTickMs = curTickMs;

      if (curFrameTime > MaxFrameTime) {
        MaxFrameTime = curFrameTime;
      }
      TotalFrametime += curFrameTime;
      TotalFrames++;

      TimeUntilNextReport -= curFrameTime;
      if (TimeUntilNextReport <= 0) {
        // TotalFrames is at least 1 here because it was incremented above. For example, 1500
        // frames over 30 s give an average of 0.02.
        float avgFrametime = TotalFrametime / TotalFrames;
        DAS.Event("app.perf.frame_time", avgFrametime.ToString(), new Dictionary<string, string> { { "$data", MaxFrameTime.ToString() } } );

        MaxFrameTime = 0;
        TotalFrametime = 0;
        TotalFrames = 0;
        TimeUntilNextReport = UpdateInterval;
      }
    }
  }
}
