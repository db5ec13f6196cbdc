using Cyvavio.MatchService;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One player's card in the versus columns (Versus_SubVC): the slot's player name, set flush to
/// the side of the column the card sits in (left column left, right column right).
/// </summary>
public class PlayerPanelCardView : MonoBehaviour
{
  [SerializeField]
  private Text _PlayerNameText;

  public void Initialize(Slot slot, bool isLeftColumn)
  {
    _PlayerNameText.text = slot.Name;
    _PlayerNameText.alignment = isLeftColumn ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
  }
}
