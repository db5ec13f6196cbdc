/*
 * Holds the avatar characters and body parts sent by the drive engine, each wrapped in a read-only
 * class over the engine message type. AvatarData keeps two static dictionaries: characters keyed
 * by id, and body parts keyed by AvatarBodyPartKey, the pair of part type and id.
 * RefreshAvatarData goes through AvatarDataDelegate, which clears IsDataRequestCompleted,
 * subscribes to the metadata reply and sends a request-all message. Its handler rebuilds both
 * dictionaries through ReceiveAvatarMetaData and then sets the flag. The lookups log an error and
 * return null for a missing entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.UI;

public class AvatarCharacter
{
	private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter _avatarCharacter;

	public AvatarCharacter(Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter inAvatarCharacter)
	{
		_avatarCharacter = inAvatarCharacter;
	}

	public ushort Id
	{
		get { return _avatarCharacter.id; }
	}

	public EAvatarBodyType BodyType
	{
		get { return _avatarCharacter.bodyType; }
	}

	public string ImageName
	{
		get { return _avatarCharacter.imageName; }
	}

	/// <summary>
	/// Returns true only for EAvatarBodyType.Male; every other body type gives false.
	/// </summary>
	public bool IsMale()
	{
		return BodyType == EAvatarBodyType.Male;
	}

	public override string ToString()
	{
		return string.Format("[AvatarCharacter: Id={0}, BodyType='{1}', ImageName='{2}', IsMale = {3}]", Id, BodyType, ImageName, IsMale());
	}
}

/// <summary>
/// Serves as a dictionary key. Because the struct overrides neither Equals nor GetHashCode, the
/// default value-type comparison of both fields decides equality, so parts of different types may
/// share an id.
/// </summary>
public struct AvatarBodyPartKey
{
	public EAvatarBodyPartType _partType;
	public ushort _id;

	public AvatarBodyPartKey(EAvatarBodyPartType inType, ushort inId)
	{
		_partType = inType;
		_id = inId;
	}

	public override string ToString()
	{
		return string.Format("[AvatarBodyPartKey: Id={0}, PartType='{1}']", _id, _partType);
	}
}

public class AvatarBodyPart
{
	private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart _avatarBodyPart;

	public AvatarBodyPart(Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart inAvatarBodyPart)
	{
		_avatarBodyPart = inAvatarBodyPart;
	}

	public ushort Id
	{
		get { return _avatarBodyPart.id; }
	}

	public EAvatarBodyPartType PartType
	{
		get { return _avatarBodyPart.partType; }
	}

	public string ImageName
	{
		get { return _avatarBodyPart.imageName; }
	}

	public string Name
	{
		get { return _avatarBodyPart.name; }
	}

	public string UnlockString
	{
		get { return _avatarBodyPart.unlockString; }
	}

	public override string ToString()
	{
		return string.Format("[AvatarBodyPart: Id={0}, PartType='{1}', ImageName='{2}', Name = '{3}', UnlockString = '{4}']", Id, PartType, ImageName, Name, UnlockString);
	}
}

public class AvatarData
{
	public const ushort NULL_HELMET = 0x0000;
	
	public static bool IsDataRequestCompleted = false;
	private static AvatarDataDelegate _delegate = new AvatarDataDelegate();
	private static Dictionary<ushort, AvatarCharacter> _characterDict = new Dictionary<ushort, AvatarCharacter>();
	private static Dictionary<AvatarBodyPartKey, AvatarBodyPart> _bodyPartDict = new Dictionary<AvatarBodyPartKey, AvatarBodyPart>();

    public static void RefreshAvatarData()
    {
		_delegate.RefreshAvatarData();
    }

	/// <summary>
	/// Returns the live dictionary rather than a copy, so a caller's changes alter the cache, and
	/// the next ReceiveAvatarMetaData clears what the caller holds.
	/// </summary>
	public static Dictionary<ushort, AvatarCharacter> GetAvatarCharacterDict()
	{
		return _characterDict;
	}

	public static Dictionary<AvatarBodyPartKey, AvatarBodyPart> GetAvatarBodyPart()
	{
		return _bodyPartDict;
	}

	public static AvatarCharacter GetAvatarCharacter(ushort avatarCharacterId)
	{
		AvatarCharacter result;
		if(_characterDict.TryGetValue(avatarCharacterId, out result))
		{
			return result;
		}

		DAS.Error("AvatarData.GetAvatarCharacter", "AvatarCharacter not found! avatarCharacterId = " + avatarCharacterId);
		return null;
	}
    
    public static AvatarBodyPart GetAvatarBodyPart(AvatarBodyPartKey key)
    {
        AvatarBodyPart result;
        if(_bodyPartDict.TryGetValue(key, out result))
        {
            return result;
        }

        DAS.Error("AvatarData.GetAvatarBodyPart", "AvatarBodyPart not found! key = " + key);
        return null;
    }

	public static AvatarBodyPart GetAvatarBodyPart(EAvatarBodyPartType partType, ushort partId)
	{
		// Both fields are assigned before the key is used, as C# requires for a struct local built
		// without a constructor. The result equals a key made with the AvatarBodyPartKey
		// constructor.
		AvatarBodyPartKey key;
		key._partType = partType;
		key._id = partId;
		return GetAvatarBodyPart(key);
	}

	public static void ReceiveAvatarMetaData(UpdateAvatarMetaData avatarData)
	{
		DAS.Debug("AvatarData.ReceiveAvatarMetaData", "CharCount = " + avatarData.avatarCharacter.Length + ", PartCount = " + avatarData.avatarBodyPart.Length);
		// Each reply replaces the whole character set: entries missing from it are dropped, not
		// kept from an earlier reply.
		_characterDict.Clear();
		for(int i = 0; i < avatarData.avatarCharacter.Length; i++)
		{
			AvatarCharacter newAvatarCharacter = new AvatarCharacter(avatarData.avatarCharacter[i]);
			DAS.Debug("AvatarData.ReceiveAvatarMetaData", "AvatarCharacter " + i + " - " + newAvatarCharacter.ToString());
			// On a repeated id the first character wins and later ones are only logged. For
			// example, ids 3, 7, 3 store two characters and log one error.
			if(!_characterDict.ContainsKey(newAvatarCharacter.Id))
			{
				_characterDict[newAvatarCharacter.Id] = newAvatarCharacter;
			}
			else
			{
				DAS.Error("AvatarData.ReceiveAvatarMetaData", "Duplicate Id " + newAvatarCharacter.Id);
			}
		}
        // Body parts are likewise rebuilt from scratch on every reply.
        _bodyPartDict.Clear();
        for(int i = 0; i < avatarData.avatarBodyPart.Length; i++)
		{
			AvatarBodyPart newAvatarBodyPart = new AvatarBodyPart(avatarData.avatarBodyPart[i]);
			DAS.Debug("AvatarData.ReceiveAvatarMetaData", "AvatarBodyPart " + i + " - " + newAvatarBodyPart.ToString());
			AvatarBodyPartKey key;
			key._partType = newAvatarBodyPart.PartType;
			key._id = newAvatarBodyPart.Id;
			// Duplicates are judged by part type and id together. Two parts that share id 2 but
			// differ in part type are both stored, while a second part of the same type and id is
			// logged and dropped.
			if(!_bodyPartDict.ContainsKey(key))
			{
				_bodyPartDict[key] = newAvatarBodyPart;
			}
			else
			{
				DAS.Error("AvatarData.ReceiveAvatarMetaData", "Duplicate Id " + key);
			}
		}
	}
}

public class AvatarDataDelegate
{

    public AvatarDataDelegate()
    {
	}

    public void HandleUpdateAvatarDataCallback(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message)
    {
		AvatarData.ReceiveAvatarMetaData(message.updateAvatarMetaData);
		// Set only after both dictionaries are rebuilt, so reading true means the full reply has
		// been applied.
		AvatarData.IsDataRequestCompleted = true;
    }

	public void RefreshAvatarData()
    {
        AvatarData.IsDataRequestCompleted = false;
        // Subscribing comes before sending, so the reply handler is registered by the time the
        // request leaves.
        ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.updateAvatarMetaData, this, this.HandleUpdateAvatarDataCallback);
        Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toEngineMessage = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
		toEngineMessage.requestGameAvatarMetaDataUpdateAll = new CLAD.Void();
        ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toEngineMessage);
    }
};
