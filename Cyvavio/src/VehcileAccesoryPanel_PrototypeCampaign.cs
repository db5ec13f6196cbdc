/*
 * Shows exactly one status icon, low battery or delocalized, and hides the other. It also picks a
 * host or AI icon by player type.
 */
using UnityEngine;
using Cyvavio.DriveEngine;

public class VehcileAccesoryPanel_PrototypeCampaign : MonoBehaviour
{

  [SerializeField]
  private OverdriveImage _PlayerIcon;

  [SerializeField]
  private OverdriveImage _AiIcon;

  [SerializeField]
  private OverdriveImage _BatteryLowIcon;

  [SerializeField]
  private OverdriveImage _DelocalizedIcon;

  public VehcileAccesoryPanel_PrototypeCampaign()
  {

  }

  public void ShowLowBattery(GamePlayerType type)
  {
    _BatteryLowIcon.gameObject.SetActive(true);
    _DelocalizedIcon.gameObject.SetActive(false);
    ShowPlayerType(type);
  }

  public void ShowDelocalized(GamePlayerType type)
  {
    _BatteryLowIcon.gameObject.SetActive(false);
    _DelocalizedIcon.gameObject.SetActive(true);
    ShowPlayerType(type);
  }

  /// <summary>
  /// Player types other than Host and Ai leave both type icons as they were.
  /// </summary>
  void ShowPlayerType(GamePlayerType type)
  {
   switch(type)
   {
      case GamePlayerType.Host:
        _PlayerIcon.gameObject.SetActive(true);
        _AiIcon.gameObject.SetActive(false);
      break;

      case GamePlayerType.Ai:
        _AiIcon.gameObject.SetActive(true);
        _PlayerIcon.gameObject.SetActive(false);
      break;
    }

  }
}
