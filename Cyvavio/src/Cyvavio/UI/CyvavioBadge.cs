using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.UI {
  /// <summary>
  /// A badge that shows the count CyvavioBadgeManager holds for its BadgeType: its number text
  /// (a CyvavioBadgeCell's Number, or the first Text below it) shows the count, and the badge's
  /// children are shown only while the count is above zero.
  /// </summary>
  public class CyvavioBadge : BaseBehaviour {
    [SerializeField]
    private string _BadgeType;

    public int Count { get; private set; }

    public string BadgeType {
      get { return _BadgeType; }
      set {
        _BadgeType = value;
        SetCount(CyvavioBadgeManager.GetBadgeCount(_BadgeType));
      }
    }

    protected override void Awake() {
      base.Awake();
      CyvavioBadgeManager.AddBadge(this);
    }

    protected override void OnEnable() {
      base.OnEnable();
      SetCount(CyvavioBadgeManager.GetBadgeCount(_BadgeType));
    }

    protected override void OnDestroy() {
      base.OnDestroy();
      CyvavioBadgeManager.RemoveBadge(this);
    }

    public void SetCount(int count) {
      Count = count;
      CyvavioBadgeCell cell = GetComponentInChildren<CyvavioBadgeCell>(true);
      Text number = (cell != null && cell.Number != null) ? cell.Number : GetComponentInChildren<Text>(true);
      if (number != null) {
        number.text = count.ToString();
      }
      foreach (Transform child in transform) {
        child.gameObject.SetActive(count > 0);
      }
    }
  }
}
