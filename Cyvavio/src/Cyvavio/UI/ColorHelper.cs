using UnityEngine;

namespace Cyvavio.UI {
  /// <summary>
  /// The UI's colours: a player's (by team, so teammates share it), a vehicle model's, and the tint of
  /// a cell or image by its state.
  /// </summary>
  public static class ColorHelper {
    public enum ColorState {
      ENABLED,
      FADED,
      DISABLED
    }

    // Teams A, B, C, D (Team ids 0 to 3).
    private static readonly Color[] TeamColors = {
      new Color(0.93f, 0.20f, 0.20f),
      new Color(0.16f, 0.50f, 0.95f),
      new Color(0.98f, 0.78f, 0.10f),
      new Color(0.25f, 0.80f, 0.35f),
    };

    // One colour a vehicle model, repeating past the end.
    private static readonly Color[] VehicleColors = {
      new Color(0.93f, 0.20f, 0.20f),
      new Color(0.16f, 0.50f, 0.95f),
      new Color(0.98f, 0.78f, 0.10f),
      new Color(0.25f, 0.80f, 0.35f),
      new Color(0.65f, 0.30f, 0.90f),
      new Color(0.98f, 0.50f, 0.10f),
      new Color(0.20f, 0.85f, 0.85f),
      new Color(0.95f, 0.40f, 0.70f),
    };

    /// <summary>The colour of the team with that id; no team (an invalid id) is grey.</summary>
    public static Color PlayerColor(int teamId) {
      if (teamId < 0 || teamId >= TeamColors.Length) {
        return Color.gray;
      }
      return TeamColors[teamId];
    }

    /// <summary>The colour of the player's team; a player without a team is grey.</summary>
    public static Color PlayerColor(GamePlayerData player) {
      if (player == null || player.PlayerTeam == null) {
        return Color.gray;
      }
      return PlayerColor(player.PlayerTeam.TeamId);
    }

    public static Color VehicleColor(byte modelId) {
      return VehicleColors[modelId % VehicleColors.Length];
    }

    public static Color StateColor(ColorState state) {
      switch (state) {
      case ColorState.FADED:
        return new Color(1.0f, 1.0f, 1.0f, 0.5f);
      case ColorState.DISABLED:
        return new Color(0.5f, 0.5f, 0.5f, 1.0f);
      default:
        return Color.white;
      }
    }
  }
}
