/*
 * Supplies the avatar selection list with a flat list of every character in AvatarData's character
 * dictionary. The list is built at Start, after which DataDidUpdate is called. It is rebuilt
 * whenever the profile service reports a local profile update while the callbacks are registered.
 */
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Core.UI;
using Cyvavio;

public class AvatarSelectDatasource : DataSource {
  List<AvatarCharacter> _AvailableCharacters = new List<AvatarCharacter>();

  /// <summary>
  /// The section argument is ignored, so every section reports the full character count.
  /// </summary>
  public override uint NumberOfItems(uint section) {
    return (uint)_AvailableCharacters.Count;
  }
  
  public override object ObjectAtIndexPath(IndexPath indexPath) {
    // Only the item part of the path is used; an index at or beyond the count throws
    // ArgumentOutOfRangeException from the list.
    return _AvailableCharacters[(int)indexPath.Item];
  }

  protected void Start() {
    _UpdateData();
    DataDidUpdate();
  }

  protected override void RegisterCallbacks() {
    ApplicationServices.ProfileService.OnLocalProfileUpdated += _UpdateData;
  }

  protected override void UnregisterCallbacks() {
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= _UpdateData;
  }

  private void _UpdateData() {
    // Replaces the list with a new one rather than editing it in place.
    _AvailableCharacters = AvatarData.GetAvatarCharacterDict().Values.ToList();
  }
}
