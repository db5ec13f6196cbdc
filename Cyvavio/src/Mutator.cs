/*
 * Builds mutator descriptions from one shared MutatorsJSONData that is loaded when the class is
 * first used. GetFromType looks the type up in that data and copies its icon key, localized name
 * and description, enabled flag, display order, id and game data into a new, read-only Mutator.
 */
using UnityEngine;
using System;
using MG;
using Cyvavio.Core.Utilities;

public class Mutator {

  #region fields

  #region Flyweights
  /// <summary>
  /// Shared by every Mutator, so the JSON file is read once by the static constructor and not again
  /// on each lookup.
  /// </summary>
  static MutatorsJSONData _MutatorsJSON;
  #endregion

  private string _ImageKey = String.Empty;
  private string _Description = String.Empty;
  private string _Name = String.Empty;
  private string _Id = String.Empty;
  private bool _IsActive;
  private int _DisplayOrder;
  private MutatorType _MutatorType;
  private MutatorData _MutatorData;

  #endregion

  #region Static Methods

  static Mutator() {
    _MutatorsJSON = new MutatorsJSONData();
  }

  #endregion

  #region Properties

  public string ImageKey {
    get { return _ImageKey; }
  }

  public string Description {
    get { return _Description; }
  }

  public bool IsActive {
    get { return _IsActive; }
  }

  public int DisplayOrder {
    get { return _DisplayOrder; }
  }

  public string Name {
    get { return _Name; }
  }

  public string Id {
    get { return _Id; }
  }

  public MutatorType MutatorType {
    get { return _MutatorType; }
  }

  public MutatorData MutatorData { 
    get { return _MutatorData; }
  }

  #endregion /* PROPERTIES */

  #region Methods

  /// <summary>
  /// Casts the raw number straight to the enum; a number with no entry in the data returns null
  /// from the other overload.
  /// </summary>
  public static Mutator GetFromType(ushort id) {
    MutatorType temp = (MutatorType)id;
    return GetFromType(temp);
  }

  public static Mutator GetFromType(MutatorType type) {
    // A new instance is built on each call, so callers never share a Mutator object.
    if (!_MutatorsJSON.MutatorDataDict.ContainsKey(type)) {
      return null;
    }
    Mutator ret = new Mutator();
    MutatorUIData mutatorData = _MutatorsJSON.MutatorDataDict[type];

    ret._ImageKey = _MutatorsJSON.GetIconImageResourceKeyFromData(mutatorData.mutatorData);
    ret._Description = Localization.Get(mutatorData.mutatorDescriptionKey);
    ret._Name = Localization.Get(mutatorData.mutatorNameKey);
    ret._IsActive = mutatorData.enabled;
    ret._DisplayOrder = mutatorData.displayOrder;
    ret._MutatorType = type;
    ret._Id = mutatorData.mutatorId;
    ret._MutatorData = mutatorData.mutatorData;
    return ret;
  }

  #endregion

}
