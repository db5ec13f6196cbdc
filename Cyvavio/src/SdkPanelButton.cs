/*
 * A button that opens one panel inside its parent SdkPanel. A click asks the parent to make this
 * button active, and the parent then calls HidePanel on the previous button and ShowPanel on this
 * one. A persistent panel is instantiated from the prefab once and afterwards only switched on and
 * off. A non-persistent panel is destroyed on hide and instantiated again on the next show.
 */
using UnityEngine;
using UnityEngine.UI;

// Attach to a button object

[RequireComponent(typeof(Button))]
public class SdkPanelButton : MonoBehaviour
{
  [SerializeField]
  bool _IsPersistent = true;

  [SerializeField]
  GameObject _PanelPrefab;

  [SerializeField]
  SdkPanel _AltParentPanel;

  // Load Panel from prefab on first click

  // activate and deactivate once loaded
  bool _IsActive = false;

  Button _PanelButton = null;
  //the button on the panel
  SdkPanel _Panel;
  //the panel that is attached
  SdkPanel _ParentPanel;
  //the next panel up

  bool _IsInitialized = false;

  protected void OnEnable()
  {
    if (!_IsInitialized)
      SetUpUI();
  }

  protected void SetUpUI()
  {
    if (_AltParentPanel != null)
      _ParentPanel = _AltParentPanel;
    else
      _ParentPanel = transform.parent.gameObject.GetComponent<SdkPanel>();

    // Without a parent panel the click listener is never added, so the button does nothing.
    if (!_ParentPanel)
      return;

    _PanelButton = GetComponent<Button>();

    _PanelButton.onClick.AddListener(delegate
    {
      // Clicking the button whose panel is already shown does nothing.
      if (!_IsActive)
      {
        _ParentPanel.SetActivePanel(this);
      }
    });
  }

  public void ShowPanel()
  {
    if (_IsPersistent && _IsInitialized)
    {
      // Reuses the instance kept from the first show.
      _Panel.gameObject.SetActive(true);
    }
    else
    {
      SetUpUI();
      _Panel = Instantiate(_PanelPrefab).GetComponent<SdkPanel>();
      _Panel.transform.SetParent(_ParentPanel.transform);
      _Panel.transform.localScale = Vector3.one;
      (_Panel.transform as RectTransform).offsetMin = Vector2.zero;
      (_Panel.transform as RectTransform).offsetMax = Vector2.one;
      _IsInitialized = true;
    }
    _IsActive = true;
  }

  public void HidePanel()
  {
    if (!_IsPersistent)
    {
      Destroy(_Panel.gameObject);
      // Clearing the flag makes the next ShowPanel instantiate a fresh panel.
      _IsInitialized = false;
    }
    else
    {
      _Panel.gameObject.SetActive(false);
    }

    _IsActive = false;
  }
}
