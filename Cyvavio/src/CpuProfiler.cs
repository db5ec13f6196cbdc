/*
 * Profiling types whose constructors and Stop calls take names, tick limits and a tracing file
 * path yet keep no state, so calls may come in any order or be skipped.
 */
using UnityEngine;
using Cyvavio;

/// <summary>
/// Stubs: every profiling call here does nothing, and GetInstance always returns null.
/// </summary>
public class CpuProfiler {
  public CpuProfiler() {
  }

  public static CpuProfiler GetInstance() {
    return null;
  }
};

public class CYVAVIO_CPU_PROFILE {
  public CYVAVIO_CPU_PROFILE(string name) {
  }
  public void Stop() {
  }
}

public class CYVAVIO_CPU_TICK {
  /// <summary>
  /// Any limit and log frequency behave alike, since none is stored.
  /// </summary>
  public CYVAVIO_CPU_TICK(string tickName, double maxTickTime_ms, uint logFreq) {
  }
  public void Stop() {
  }
}

public class CYVAVIO_CPU_TICK_ONE_TIME {
  public CYVAVIO_CPU_TICK_ONE_TIME(string tickName) {
  }

  public void Stop() {
  }
}

public class CpuThreadProfiler {
  public CpuThreadProfiler() {
  }

  public static void SetChromeTracingFile(string tracingFile) {
  }

}
