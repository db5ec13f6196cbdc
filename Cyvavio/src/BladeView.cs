/*
 * Inspector-assigned references for a game mode panel: icon, texts, mutator container and prefab,
 * panel images and configure button, with no logic of its own.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.MatchService;
using Cyvavio.Core.UI.Navigation;

public class BladeView : View
{
  public OverdriveImage GameModeIcon;
  public GameObject Mutators;
  public GameObject Blade;
  public OverdriveImage[] BladePanelImage;
  public UnityEngine.UI.Text GameModeText;
  public UnityEngine.UI.Text SubtitleText;
  public GameObject MutatorImagePrefab;
  public OverdriveButton ConfigureButton;
}
