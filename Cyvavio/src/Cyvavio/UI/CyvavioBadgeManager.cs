using System.Collections.Generic;

namespace Cyvavio.UI {
  /// <summary>
  /// Badge counts by key ("Garage", "LootStash", "AppGuide", ...). A screen registers the source
  /// that counts for a key; HandleUpdate pushes a new count to the badges showing that key
  /// (CyvavioBadge), which read the source when they appear.
  /// </summary>
  public static class CyvavioBadgeManager {
    public delegate int BadgeDataSource();

    private static Dictionary<string, BadgeDataSource> _Sources = new Dictionary<string, BadgeDataSource>();
    private static List<CyvavioBadge> _Badges = new List<CyvavioBadge>();

    public static void RegisterBadgeSource(string badgeKey, BadgeDataSource source) {
      _Sources[badgeKey] = source;
      HandleUpdate(badgeKey, GetBadgeCount(badgeKey));
    }

    public static void UnregisterBadgeSource(string badgeKey) {
      _Sources.Remove(badgeKey);
      HandleUpdate(badgeKey, 0);
    }

    /// <summary>
    /// The count its source reports now; 0 for a key with no source.
    /// </summary>
    public static int GetBadgeCount(string badgeKey) {
      BadgeDataSource source;
      if (badgeKey != null && _Sources.TryGetValue(badgeKey, out source) && source != null) {
        return source();
      }
      return 0;
    }

    public static void HandleUpdate(string badgeKey, int count) {
      foreach (CyvavioBadge badge in _Badges.ToArray()) {
        if (badge != null && badge.BadgeType == badgeKey) {
          badge.SetCount(count);
        }
      }
    }

    internal static void AddBadge(CyvavioBadge badge) {
      if (!_Badges.Contains(badge)) {
        _Badges.Add(badge);
      }
    }

    internal static void RemoveBadge(CyvavioBadge badge) {
      _Badges.Remove(badge);
    }
  }
}
