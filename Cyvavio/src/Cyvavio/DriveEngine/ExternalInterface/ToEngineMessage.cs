/*
 * Holds one of many message kinds at a time, keeping which kind it is in the shared _tag field and
 * the payload in the shared _state field. Each setter writes both fields together, so setting any
 * member discards whatever was stored before, and the last assignment decides the kind. Each
 * getter first compares _tag with its own member and throws InvalidOperationException on a
 * mismatch, naming the stored kind in the message; only then does it cast _state. Assigning null
 * to any member records Tag.INVALID with a null state, after which each getter whose tag differs
 * from INVALID throws.
 */
using System;

namespace Cyvavio.DriveEngine.ExternalInterface {
public partial class ToEngineMessage  {
/// <summary>
/// The CLAD.Void members carry no data of their own, since the tag is the whole message, but the
/// setter still needs a non-null value: null would record INVALID instead of
/// requestProfileDataMessage.
/// </summary>
public CLAD.Void requestProfileDataMessage { get {
  // Comparing tags, rather than testing the type of _state, is what separates the several members
  // that share CLAD.Void. For example, after requestPlaybackList is set, reading
  // requestProfileDataMessage throws even though _state holds a CLAD.Void.
  if (_tag != Tag.requestProfileDataMessage)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestProfileDataMessage\" when a value of type {0} is stored.", _tag.ToString()));
  // The setter below records this tag only together with a CLAD.Void value, which is what the cast
  // relies on.
  return (CLAD.Void)_state;
} set {
  // Tag and state are written in one step so they stay in agreement. Setting null records INVALID
  // with a null state, and a later read of this member then throws with a message naming INVALID.
  _tag = (value != null) ? Tag.requestProfileDataMessage : Tag.INVALID;
  _state = value;
} }
/// <summary>
/// Same pattern with a CutsceneEventFinished payload: once another member has been set, this getter
/// throws rather than returning null or a value of the wrong type.
/// </summary>
public CutsceneEventFinished cutsceneEventFinished { get {
  if (_tag != Tag.cutsceneEventFinished)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"cutsceneEventFinished\" when a value of type {0} is stored.", _tag.ToString()));
  return (CutsceneEventFinished)_state;
} set {
  _tag = (value != null) ? Tag.cutsceneEventFinished : Tag.INVALID;
  _state = value;
} }
public CLAD.Void requestPlaybackList { get {
  if (_tag != Tag.requestPlaybackList)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestPlaybackList\" when a value of type {0} is stored.", _tag.ToString()));
  return (CLAD.Void)_state;
} set {
  _tag = (value != null) ? Tag.requestPlaybackList : Tag.INVALID;
  _state = value;
} }
/// <summary>
/// Trace: after deletePlayback = d, this getter returns d. If buyItem is then set, d is dropped
/// from _state, and this getter throws with a message naming buyItem.
/// </summary>
public DeletePlayback deletePlayback { get {
  if (_tag != Tag.deletePlayback)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"deletePlayback\" when a value of type {0} is stored.", _tag.ToString()));
  return (DeletePlayback)_state;
} set {
  _tag = (value != null) ? Tag.deletePlayback : Tag.INVALID;
  _state = value;
} }
public CLAD.Void requestFeatureToggles { get {
  if (_tag != Tag.requestFeatureToggles)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestFeatureToggles\" when a value of type {0} is stored.", _tag.ToString()));
  return (CLAD.Void)_state;
} set {
  _tag = (value != null) ? Tag.requestFeatureToggles : Tag.INVALID;
  _state = value;
} }
public CLAD.Void requestCyvavioLabExperiments { get {
  if (_tag != Tag.requestCyvavioLabExperiments)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestCyvavioLabExperiments\" when a value of type {0} is stored.", _tag.ToString()));
  return (CLAD.Void)_state;
} set {
  _tag = (value != null) ? Tag.requestCyvavioLabExperiments : Tag.INVALID;
  _state = value;
} }
public CLAD.Void requestPlatformData { get {
  if (_tag != Tag.requestPlatformData)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestPlatformData\" when a value of type {0} is stored.", _tag.ToString()));
  return (CLAD.Void)_state;
} set {
  _tag = (value != null) ? Tag.requestPlatformData : Tag.INVALID;
  _state = value;
} }
/// <summary>
/// The property name and its payload type differ here. requestCurrentShopItems stores a
/// RequestCurrentItems, and the tag follows the property name, not the type.
/// </summary>
public RequestCurrentItems requestCurrentShopItems { get {
  if (_tag != Tag.requestCurrentShopItems)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestCurrentShopItems\" when a value of type {0} is stored.", _tag.ToString()));
  return (RequestCurrentItems)_state;
} set {
  _tag = (value != null) ? Tag.requestCurrentShopItems : Tag.INVALID;
  _state = value;
} }
public BuyItem buyItem { get {
  if (_tag != Tag.buyItem)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"buyItem\" when a value of type {0} is stored.", _tag.ToString()));
  return (BuyItem)_state;
} set {
  _tag = (value != null) ? Tag.buyItem : Tag.INVALID;
  _state = value;
} }
public BuyCommanderItem buyCommanderItem { get {
  if (_tag != Tag.buyCommanderItem)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"buyCommanderItem\" when a value of type {0} is stored.", _tag.ToString()));
  return (BuyCommanderItem)_state;
} set {
  _tag = (value != null) ? Tag.buyCommanderItem : Tag.INVALID;
  _state = value;
} }
/// <summary>
/// seenCoinShop and checkCoinShop both hold CLAD.Void, so only the tag written by whichever setter
/// ran last tells them apart.
/// </summary>
public CLAD.Void seenCoinShop { get {
  if (_tag != Tag.seenCoinShop)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"seenCoinShop\" when a value of type {0} is stored.", _tag.ToString()));
  return (CLAD.Void)_state;
} set {
  _tag = (value != null) ? Tag.seenCoinShop : Tag.INVALID;
  _state = value;
} }
public CLAD.Void checkCoinShop { get {
  if (_tag != Tag.checkCoinShop)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"checkCoinShop\" when a value of type {0} is stored.", _tag.ToString()));
  return (CLAD.Void)_state;
} set {
  _tag = (value != null) ? Tag.checkCoinShop : Tag.INVALID;
  _state = value;
} }
public ReRoll reRoll { get {
  if (_tag != Tag.reRoll)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"reRoll\" when a value of type {0} is stored.", _tag.ToString()));
  return (ReRoll)_state;
} set {
  _tag = (value != null) ? Tag.reRoll : Tag.INVALID;
  _state = value;
} }
public RaiseDirectedTaskEvent raiseDirectedTaskEvent { get {
  if (_tag != Tag.raiseDirectedTaskEvent)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"raiseDirectedTaskEvent\" when a value of type {0} is stored.", _tag.ToString()));
  return (RaiseDirectedTaskEvent)_state;
} set {
  _tag = (value != null) ? Tag.raiseDirectedTaskEvent : Tag.INVALID;
  _state = value;
} }
/// <summary>
/// raiseDirectedTaskEvent and raiseDirectedTaskEventId are distinct members with distinct payload
/// types. Setting one makes reads of the other throw.
/// </summary>
public RaiseDirectedTaskEventId raiseDirectedTaskEventId { get {
  if (_tag != Tag.raiseDirectedTaskEventId)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"raiseDirectedTaskEventId\" when a value of type {0} is stored.", _tag.ToString()));
  return (RaiseDirectedTaskEventId)_state;
} set {
  _tag = (value != null) ? Tag.raiseDirectedTaskEventId : Tag.INVALID;
  _state = value;
} }
public ClaimDirectedTask claimDirectedTask { get {
  if (_tag != Tag.claimDirectedTask)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"claimDirectedTask\" when a value of type {0} is stored.", _tag.ToString()));
  return (ClaimDirectedTask)_state;
} set {
  _tag = (value != null) ? Tag.claimDirectedTask : Tag.INVALID;
  _state = value;
} }
public SkipDirectedTask skipDirectedTask { get {
  if (_tag != Tag.skipDirectedTask)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"skipDirectedTask\" when a value of type {0} is stored.", _tag.ToString()));
  return (SkipDirectedTask)_state;
} set {
  _tag = (value != null) ? Tag.skipDirectedTask : Tag.INVALID;
  _state = value;
} }
/// <summary>
/// Another payload-free member. It is selected only by assigning a non-null CLAD.Void, and null
/// leaves the object INVALID.
/// </summary>
public CLAD.Void requestDirectedTaskDataSync { get {
  if (_tag != Tag.requestDirectedTaskDataSync)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestDirectedTaskDataSync\" when a value of type {0} is stored.", _tag.ToString()));
  return (CLAD.Void)_state;
} set {
  _tag = (value != null) ? Tag.requestDirectedTaskDataSync : Tag.INVALID;
  _state = value;
} }
public ActivateDirectedTask activateDirectedTask { get {
  if (_tag != Tag.activateDirectedTask)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"activateDirectedTask\" when a value of type {0} is stored.", _tag.ToString()));
  return (ActivateDirectedTask)_state;
} set {
  _tag = (value != null) ? Tag.activateDirectedTask : Tag.INVALID;
  _state = value;
} }
public DeactivateDirectedTask deactivateDirectedTask { get {
  if (_tag != Tag.deactivateDirectedTask)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"deactivateDirectedTask\" when a value of type {0} is stored.", _tag.ToString()));
  return (DeactivateDirectedTask)_state;
} set {
  _tag = (value != null) ? Tag.deactivateDirectedTask : Tag.INVALID;
  _state = value;
} }
/// <summary>
/// The last member in this part. Like the other CLAD.Void members, it must be given a non-null
/// value for its tag to be recorded.
/// </summary>
public CLAD.Void getDirectedTaskMeta { get {
  if (_tag != Tag.getDirectedTaskMeta)
    throw new System.InvalidOperationException(string.Format("Cannot access union member \"getDirectedTaskMeta\" when a value of type {0} is stored.", _tag.ToString()));
  return (CLAD.Void)_state;
} set {
  // Setters never check the current tag, so assigning here silently replaces any earlier member
  // instead of rejecting the change.
  _tag = (value != null) ? Tag.getDirectedTaskMeta : Tag.INVALID;
  _state = value;
} }
}
} // end namespace Cyvavio.DriveEngine.ExternalInterface
