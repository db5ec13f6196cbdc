/*
 * A tab button that remembers its position and reports it to the debug view controller when
 * clicked. It also exposes its image so the controller can tint the selected tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationDevUI_Tab : MonoBehaviour {

  [SerializeField]
  private Button _MyButton;
  [SerializeField]
  private Image _MyImage;

  private int _Index;
  private NotificationDevUI_ViewController _ParentRef;

  public Image MyImage {
    get {
      return _MyImage;
    }
  }

  /// <summary>
  /// Must be called before clicks matter, since the handler uses the stored parent and index.
  /// </summary>
  public void Initialize(int index, NotificationDevUI_ViewController parentRef) {
    _ParentRef = parentRef;
    _Index = index;
    _MyButton.onClick.AddListener(OnMyButtonClick);
  }

  private void OnMyButtonClick() {
    _ParentRef.OnTabSelected(_Index);
  }

}
