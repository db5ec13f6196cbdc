/*
 * Holds the pause screen's serialized title and description texts, two item modules, two module
 * containers and a quit fill image, and exposes the resume and quit buttons as public fields.
 * SetText fills both texts.
 */
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Pause screen with a title, description, resume and quit buttons.
/// </summary>
public class PauseView : View
{
  [SerializeField] private Text _TitleText;
  [SerializeField] private Text _DescriptionText;
  [SerializeField] private PauseViewItemModule _TopViewItemModule;
  [SerializeField] private PauseViewItemModule _BottomViewItemModule;
  [SerializeField] private GameObject _ModuleContainer1;
  [SerializeField] private GameObject _ModuleContainer2;
  [SerializeField] private OverdriveImage _QuitButtonFill;

  public OverdriveButton ResumeButton;
  public OverdriveButton QuitButton;

  public void SetText(string titleText, string descriptionText)
  {
    // Titles are always shown in upper case.
    _TitleText.text = titleText.ToUpper();
    // The description is assigned as given, but the title must not be null because ToUpper is
    // called on it.
    _DescriptionText.text = descriptionText;
  }

  public void SetTopBayItemModule(GameItem item)
  {
  }

  public void SetBottomBayItemModule(GameItem item)
  {
  }
}
