using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.UI
{
  /// <summary>One tab button of a TabController, with how it looks while its tab is selected.</summary>
  public class Tab : MonoBehaviour
  {
    public Button Button;
    public Color ToggledOnColor = Color.white;
    public Sprite ToggledOnSprite;
    public string ToggledOnTrigger;

    /// <summary>Called by the controller with this tab's index; a press switches to it.</summary>
    public virtual void Init(int index, TabController tabControllerRef)
    {
      if (Button != null)
      {
        Button.onClick.AddListener(() => tabControllerRef.SwitchTab(index));
      }
    }
  }

  /// <summary>The content shown while its tab is selected.</summary>
  public class TabContent : MonoBehaviour
  {
  }

  /// <summary>
  /// Tabs and their contents, matched by index: switching shows the content of the chosen tab and
  /// hides the others.
  /// </summary>
  public class TabController : MonoBehaviour
  {
    public List<Tab> Tabs = new List<Tab>();
    public List<TabContent> TabContents = new List<TabContent>();
    /// <summary>The resource key of each tab's normal sprite, by tab index.</summary>
    [SerializeField]
    protected List<string> _NormalSpriteKeys = new List<string>();

    protected int _SelectedTabIndex = -1;

    protected virtual void Awake()
    {
      for (int i = 0; i < Tabs.Count; i++)
      {
        if (Tabs[i] != null)
        {
          Tabs[i].Init(i, this);
        }
      }
    }

    public virtual void SwitchTab(int newTabIndex)
    {
      if (newTabIndex < 0 || newTabIndex >= Tabs.Count)
      {
        return;
      }
      for (int i = 0; i < TabContents.Count; i++)
      {
        if (TabContents[i] != null)
        {
          TabContents[i].gameObject.SetActive(i == newTabIndex);
        }
      }
      _SelectedTabIndex = newTabIndex;
    }
  }
}
