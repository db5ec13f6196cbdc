using System;
using System.Collections.Generic;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Util.CyvavioLab;

namespace Cyvavio {
  /// <summary>
  /// The app-wide state that the engine sends: feature toggles (FeatureGate), the analytics funnel id
  /// (DAS), and the Cyvavio Lab experiment definitions that CyvavioLabActivateExperiment assigns from.
  /// </summary>
  public static partial class ApplicationServices {
    private static readonly object _EngineHandlersOwner = new object();
    private static ExternalInterfaceMessageDispatcher _EngineHandlersDispatcher;

    private static readonly Dictionary<string, CyvavioLabDef> _CyvavioLabDefinitions = new Dictionary<string, CyvavioLabDef>();

    static partial void RegisterEngineMessageHandlers() {
      // Once for the dispatcher the engine's messages come through.
      var dispatcher = ExternalInterfaceMessageDispatcher.Dispatcher;
      if (_EngineHandlersDispatcher == dispatcher) {
        return;
      }
      _EngineHandlersDispatcher = dispatcher;
      dispatcher.Subscribe(FromEngineMessage.Tag.featureToggles, _EngineHandlersOwner, HandleFeatureToggles);
      dispatcher.Subscribe(FromEngineMessage.Tag.funnelIdUpdated, _EngineHandlersOwner, HandleFunnelIdUpdated);
      dispatcher.Subscribe(FromEngineMessage.Tag.cyvavioLabDefinition, _EngineHandlersOwner, HandleCyvavioLabDefinition);
    }

    /// <summary>Each toggle names a FeatureType; names the app doesn't know are logged and skipped.</summary>
    private static void HandleFeatureToggles(FromEngineMessage message) {
      foreach (var toggle in message.featureToggles.features) {
        FeatureType feature;
        if (Enum.TryParse(toggle.name, true, out feature)) {
          FeatureGate.SetFeatureEnabled(feature, toggle.enabled);
          DAS.Info("ApplicationServices.FeatureToggles", feature + " = " + toggle.enabled);
        } else {
          DAS.Warn("ApplicationServices.FeatureToggles", "Unknown feature: " + toggle.name);
        }
      }
    }

    private static void HandleFunnelIdUpdated(FromEngineMessage message) {
      DAS.FunnelId = message.funnelIdUpdated.funnelId;
    }

    /// <summary>A lab definition is kept by its project id, the experiment's key.</summary>
    private static void HandleCyvavioLabDefinition(FromEngineMessage message) {
      var def = message.cyvavioLabDefinition;
      _CyvavioLabDefinitions[def.meta.project_id] = def;
      DAS.Info("ApplicationServices.CyvavioLabDefinition", def.meta.project_id + " v" + def.meta.version);
    }

    /// <summary>
    /// Assigns the user to one of the experiment's variations: the user's bucket (0-99, stable for the
    /// experiment and user) falls in the variations' population shares in order; past them the user is
    /// unassigned. An experiment the engine never defined is not found.
    /// </summary>
    public static AssignmentStatus CyvavioLabActivateExperiment(string experimentKey, string userId, out string variationKey) {
      variationKey = null;
      if (string.IsNullOrEmpty(experimentKey) || string.IsNullOrEmpty(userId)) {
        return AssignmentStatus.Invalid;
      }
      CyvavioLabDef def;
      if (!_CyvavioLabDefinitions.TryGetValue(experimentKey, out def)) {
        return AssignmentStatus.ExperimentNotFound;
      }
      int bucket = (int)(StableHash(experimentKey + ":" + userId) % 100);
      int upTo = 0;
      foreach (var variation in def.variations) {
        upTo += variation.pop_frac_pct;
        if (bucket < upTo) {
          variationKey = variation.key;
          return AssignmentStatus.Assigned;
        }
      }
      return AssignmentStatus.Unassigned;
    }

    /// <summary>FNV-1a over the UTF-16 code units: the same text gives the same number on every run.</summary>
    private static uint StableHash(string text) {
      uint hash = 2166136261;
      foreach (char c in text) {
        hash = (hash ^ c) * 16777619;
      }
      return hash;
    }
  }
}
