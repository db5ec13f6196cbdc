/*
 * Shows one preference's name and stored value, in red when the key is missing or the value is
 * null, with a delete button only for stored keys.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class DevPrefsView_ListCell : ListViewCell
{  
  [SerializeField]
  private Text _PrefNameText;
  
  [SerializeField]
  private Text _PrefValueText;
  
  [SerializeField]
  private Button _DeleteButton;

  public void SetupForPref(CyvavioPrefs.Prefs prefType, ListView listView)
  {
    _PrefNameText.text = prefType.ToString();

    if (CyvavioPrefs.HasKey(prefType))
    {
      object prefValue = CyvavioPrefs.GetObject(prefType);
      if (prefValue != null)
      {
        _PrefValueText.text = prefValue.ToString();
        _PrefValueText.color = Color.white;
      }
      else
      {
        _PrefValueText.text = "null??";
        _PrefValueText.color = Color.red;
      }

      // Deleting hides the button and reloads the list, so every cell rebinds with the current
      // values.
      _DeleteButton.onClick.AddListener(() => {
        CyvavioPrefs.DeleteKey(prefType);
        _DeleteButton.gameObject.SetActive(false);
        listView.ReloadData();
      });
    }
    else
    {
      _DeleteButton.gameObject.SetActive(false);
      _PrefValueText.text = "no value";
      _PrefValueText.color = Color.red;
    }

  }
  public void Reset()
  {
    // SetupForPref adds a listener on every bind and may hide the button, so both are undone here
    // before the cell is reused.
    _DeleteButton.gameObject.SetActive(true);
    _DeleteButton.onClick.RemoveAllListeners();
  }
}
