namespace Cyvavio.Core.UI.Navigation
{
  using System;
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// Alerts made and shown by a screen itself: CreateInstance loads the alert prefab, the Set*
  /// calls label the buttons and give each its callback, ShowAlertView puts it over a screen, and
  /// a button press runs its callback and then dismisses the alert.
  /// </summary>
  public partial class AlertView
  {
    public const string AlertViewPrefabPath = "UIPrefabs/AlertView";

    public static AlertView CreateInstance(string title, string message)
    {
      GameObject prefab = Resources.Load<GameObject>(AlertViewPrefabPath);
      if (prefab == null)
      {
        Debug.LogError("AlertView.CreateInstance: no prefab " + AlertViewPrefabPath);
        return null;
      }
      GameObject instance = Instantiate(prefab);
      AlertView alert = instance.GetComponent<AlertView>();
      alert.Title = title;
      alert.Message = message;
      alert.SetButton(alert._OKButton, null, null);
      alert.SetButton(alert._CancelButton, null, null);
      alert.SetCloseButtonEnabled(false);
      instance.SetActive(false);
      return alert;
    }

    public void SetButtonOne(string text, Action callback)
    {
      SetButton(_OKButton, text, callback);
    }

    public void SetButtonTwo(string text, Action callback)
    {
      SetButton(_CancelButton, text, callback);
    }

    public void SetCancelButton(string text, Action callback)
    {
      SetButton(_CancelButton, text, callback);
    }

    public void SetCloseButtonEnabled(bool enabled)
    {
      SetButton(_CloseButton, null, null);
      if (_CloseButton != null)
      {
        _CloseButton.gameObject.SetActive(enabled);
      }
    }

    /// <summary>A button given no text stays hidden.</summary>
    private void SetButton(Button button, string text, Action callback)
    {
      if (button == null)
      {
        return;
      }
      button.onClick.RemoveAllListeners();
      button.gameObject.SetActive(text != null);
      if (text != null)
      {
        Text label = button.GetComponentInChildren<Text>(true);
        if (label != null)
        {
          label.text = text;
        }
      }
      button.onClick.AddListener(() => {
        if (callback != null)
        {
          callback();
        }
        DismissAlertView();
      });
    }

    /// <summary>Shows the alert over parent.</summary>
    public void ShowAlertView(GameObject parent)
    {
      if (parent != null)
      {
        transform.SetParent(parent.transform, false);
      }
      transform.SetAsLastSibling();
      gameObject.SetActive(true);
      InternalWillTransitionIn();
      InternalDidTransitionIn();
    }

    public void DismissAlertView()
    {
      if (this == null || gameObject == null)
      {
        return;
      }
      InternalWillTransitionOut();
      InternalDidTransitionOut();
      Destroy(gameObject);
    }
  }
}
