/*
 * Holds one network message as a tagged union: a single object slot plus a Tag naming which of the
 * typed members the slot holds, and converts it to and from bytes. Each typed property checks the
 * tag when read and sets tag and slot together when written, while Initialize<T> picks the tag
 * from the generic type instead. Pack writes one tag byte followed by the member's own Pack
 * output; Unpack reads that byte and builds the matching member from the same reader. Size
 * predicts Pack's byte count, and equality and hashing combine the tag with the stored object.
 */
using System;
using System.IO;

namespace Cyvavio.DriveEngine.NetworkService
{
    public class PlayerMessage
    {
        /// <summary>
        /// The single storage slot shared by every member property. Its runtime type is whatever
        /// the last setter, Initialize or Unpack put there, and each getter casts it back to its
        /// own type.
        /// </summary>
        private object _state = null;
        /// <summary>
        /// INVALID (255) marks an empty message, and a new instance starts here. Until a member is
        /// set, every member getter throws, Size is 1 and Pack writes only the byte 255.
        /// </summary>
        private Tag _tag = Tag.INVALID;
        /// <summary>
        /// Leaves the message empty. Fill it through a member setter or Initialize before calling
        /// Pack or Size.
        /// </summary>
        public  PlayerMessage()
        {
        }
        /// <summary>
        /// Decodes a message starting at the stream's current position and advances the stream past
        /// it. Unknown tag bytes are handled as described at Unpack(BinaryReader).
        /// </summary>
        public  PlayerMessage(Stream stream)
        {
            Unpack(stream);
        }
        /// <summary>
        /// Decodes from a reader the caller owns, so several messages can be read back to back from
        /// one reader.
        /// </summary>
        public  PlayerMessage(BinaryReader reader)
        {
            Unpack(reader);
        }

        /// <summary>
        /// Tells which member property can be read without an exception. Switch on it before
        /// reading, since a getter whose tag does not match always throws.
        /// </summary>
        public Tag GetTag()
        {
            return _tag;
        }

        /// <summary>
        /// Returns the slot untyped, or null when the message is empty, so a caller can forward a
        /// payload after switching on GetTag without naming its type.
        /// </summary>
        public object GetState()
        {
            return _state;
        }

        /// <summary>
        /// Every member property below follows this pattern. The getter throws unless the tag names
        /// this member. Because several members share Buffer16, a Buffer16 stored as
        /// responseLobbyData cannot be read through uiMessageData even though the cast would
        /// succeed. The setter replaces whatever member was stored before. Wire tag 0.
        /// </summary>
        public Buffer16 uiMessageData
        {
            get
            {
                if (_tag != Tag.uiMessageData)
                {
                    // The text uses the tag's ToString. An empty message reports "INVALID", and a
                    // tag byte Unpack did not recognise reports its number, for example "40".
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"uiMessageData\" when a value of type {0} is stored.", _tag.ToString()));
                }
                // With a matching tag the slot holds a Buffer16. After Initialize<Buffer16>(null)
                // it holds null, and that null is returned as is.
                return (Buffer16)_state;
            }
            set
            {
                // Assigning null empties the message to INVALID rather than storing a null under
                // this tag. A later read then throws, and Pack writes only the tag byte.
                _tag = (null != value) ? Tag.uiMessageData : Tag.INVALID;
                // Tag and slot come from the same value in this setter, so they cannot disagree
                // after an assignment here.
                _state = value;
            }
        }
        /// <summary>
        /// One of four CLAD.Void members, together with hostReadyForGameStart, hostBackToLobby and
        /// trackScanCompleted. Only the tag (wire value 1) tells them apart.
        /// Initialize&lt;CLAD.Void&gt; always lands on this tag, so the other three must be set
        /// through their own setters.
        /// </summary>
        public CLAD.Void requestLobbyData
        {
            get
            {
                if (_tag != Tag.requestLobbyData)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestLobbyData\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.requestLobbyData : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A Buffer16 member with wire tag 2. Initialize&lt;Buffer16&gt; never selects this tag,
        /// because the uiMessageData test matches first, so assign through this setter to send it.
        /// </summary>
        public Buffer16 responseLobbyData
        {
            get
            {
                if (_tag != Tag.responseLobbyData)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"responseLobbyData\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Buffer16)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.responseLobbyData : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A Buffer16 member with wire tag 3. As with the other Buffer16 members besides
        /// uiMessageData, set it through this property rather than Initialize to get the right tag.
        /// </summary>
        public Buffer16 requestVehicleSelect
        {
            get
            {
                if (_tag != Tag.requestVehicleSelect)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestVehicleSelect\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Buffer16)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.requestVehicleSelect : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A Buffer16 member with wire tag 4. The getter rejects a Buffer16 stored under any of the
        /// other four Buffer16 tags.
        /// </summary>
        public Buffer16 responseVehicleSelect
        {
            get
            {
                if (_tag != Tag.responseVehicleSelect)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"responseVehicleSelect\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Buffer16)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.responseVehicleSelect : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PlayerId member with wire tag 5. PlayerId is used by no other member, so
        /// Initialize&lt;PlayerId&gt; also reaches this tag.
        /// </summary>
        public PlayerId requestPlayerData
        {
            get
            {
                if (_tag != Tag.requestPlayerData)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestPlayerData\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (PlayerId)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.requestPlayerData : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PlayerProfileInfo member with wire tag 6. Initialize&lt;PlayerProfileInfo&gt; selects
        /// it as well, since no other member has this type.
        /// </summary>
        public PlayerProfileInfo responsePlayerData
        {
            get
            {
                if (_tag != Tag.responsePlayerData)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"responsePlayerData\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (PlayerProfileInfo)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.responsePlayerData : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PlayerAndVehicle member with wire tag 7. Initialize&lt;PlayerAndVehicle&gt; selects
        /// the same tag.
        /// </summary>
        public PlayerAndVehicle playerRequestVehicleSelect
        {
            get
            {
                if (_tag != Tag.playerRequestVehicleSelect)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"playerRequestVehicleSelect\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (PlayerAndVehicle)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.playerRequestVehicleSelect : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PlayerAndTeam member with wire tag 8. Initialize&lt;PlayerAndTeam&gt; selects the same
        /// tag.
        /// </summary>
        public PlayerAndTeam playerRequestTeamChange
        {
            get
            {
                if (_tag != Tag.playerRequestTeamChange)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"playerRequestTeamChange\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (PlayerAndTeam)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.playerRequestTeamChange : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A CLAD.Void member with wire tag 9. Only this setter gives this tag, because
        /// Initialize&lt;CLAD.Void&gt; stops at requestLobbyData.
        /// </summary>
        public CLAD.Void hostReadyForGameStart
        {
            get
            {
                if (_tag != Tag.hostReadyForGameStart)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"hostReadyForGameStart\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.hostReadyForGameStart : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A CLAD.Void member with wire tag 10. Only this setter gives this tag;
        /// Initialize&lt;CLAD.Void&gt; yields requestLobbyData instead.
        /// </summary>
        public CLAD.Void hostBackToLobby
        {
            get
            {
                if (_tag != Tag.hostBackToLobby)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"hostBackToLobby\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.hostBackToLobby : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A LobbyClientReadyToStart member with wire tag 11.
        /// Initialize&lt;LobbyClientReadyToStart&gt; selects the same tag.
        /// </summary>
        public LobbyClientReadyToStart clientReadyForGameStart
        {
            get
            {
                if (_tag != Tag.clientReadyForGameStart)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"clientReadyForGameStart\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (LobbyClientReadyToStart)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.clientReadyForGameStart : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A LobbyState member with wire tag 12. Initialize&lt;LobbyState&gt; selects the same tag.
        /// </summary>
        public LobbyState clientStateUpdate
        {
            get
            {
                if (_tag != Tag.clientStateUpdate)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"clientStateUpdate\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (LobbyState)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.clientStateUpdate : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PlayerEmotion member with wire tag 13. Initialize&lt;PlayerEmotion&gt; selects the
        /// same tag.
        /// </summary>
        public PlayerEmotion emotionMessage
        {
            get
            {
                if (_tag != Tag.emotionMessage)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"emotionMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (PlayerEmotion)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.emotionMessage : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A Buffer16 member with wire tag 14. Like the other Buffer16 members besides
        /// uiMessageData, it is set only through this setter or by Unpack reading byte 14.
        /// </summary>
        public Buffer16 vehicleControllerMessage
        {
            get
            {
                if (_tag != Tag.vehicleControllerMessage)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"vehicleControllerMessage\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Buffer16)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.vehicleControllerMessage : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PingRequest member with wire tag 15. Initialize&lt;PingRequest&gt; selects the same
        /// tag.
        /// </summary>
        public PingRequest pingRequest
        {
            get
            {
                if (_tag != Tag.pingRequest)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"pingRequest\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (PingRequest)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.pingRequest : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PingResponse member with wire tag 16. Initialize&lt;PingResponse&gt; selects the same
        /// tag.
        /// </summary>
        public PingResponse pingResponse
        {
            get
            {
                if (_tag != Tag.pingResponse)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"pingResponse\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (PingResponse)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.pingResponse : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A VehicleLoadout member with wire tag 17. Initialize&lt;VehicleLoadout&gt; selects the
        /// same tag.
        /// </summary>
        public VehicleLoadout vehicleLoadout
        {
            get
            {
                if (_tag != Tag.vehicleLoadout)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"vehicleLoadout\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (VehicleLoadout)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.vehicleLoadout : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A LobbySyncPlayerReady member with wire tag 18. Initialize&lt;LobbySyncPlayerReady&gt;
        /// selects the same tag.
        /// </summary>
        public LobbySyncPlayerReady lobbySyncPlayerReady
        {
            get
            {
                if (_tag != Tag.lobbySyncPlayerReady)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"lobbySyncPlayerReady\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (LobbySyncPlayerReady)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.lobbySyncPlayerReady : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A CLAD.Void member with wire tag 19. It is reached only through this setter or by Unpack
        /// reading byte 19, never through Initialize.
        /// </summary>
        public CLAD.Void trackScanCompleted
        {
            get
            {
                if (_tag != Tag.trackScanCompleted)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"trackScanCompleted\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.trackScanCompleted : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A LobbySyncAllPlayersReady member with wire tag 20.
        /// Initialize&lt;LobbySyncAllPlayersReady&gt; selects the same tag.
        /// </summary>
        public LobbySyncAllPlayersReady lobbySyncAllPlayersReady
        {
            get
            {
                if (_tag != Tag.lobbySyncAllPlayersReady)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"lobbySyncAllPlayersReady\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (LobbySyncAllPlayersReady)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.lobbySyncAllPlayersReady : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// The first of seven members whose types live in Cyvavio.AudioEngine.Multiplexer, holding
        /// wire tags 21 to 27. This one uses tag 21, and Initialize with its type selects it.
        /// </summary>
        public Cyvavio.AudioEngine.Multiplexer.PostAudioEvent postAudioEvent
        {
            get
            {
                if (_tag != Tag.postAudioEvent)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioEvent\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.AudioEngine.Multiplexer.PostAudioEvent)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.postAudioEvent : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A StopAllAudioEvents member with wire tag 22. Initialize with this type selects the same
        /// tag.
        /// </summary>
        public Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents stopAllAudioEvents
        {
            get
            {
                if (_tag != Tag.stopAllAudioEvents)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"stopAllAudioEvents\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.stopAllAudioEvents : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PostAudioGameState member with wire tag 23. Initialize with this type selects the same
        /// tag.
        /// </summary>
        public Cyvavio.AudioEngine.Multiplexer.PostAudioGameState postAudioGameState
        {
            get
            {
                if (_tag != Tag.postAudioGameState)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioGameState\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.AudioEngine.Multiplexer.PostAudioGameState)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.postAudioGameState : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PostAudioSwitchState member with wire tag 24. Initialize with this type selects the
        /// same tag.
        /// </summary>
        public Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState postAudioSwitchState
        {
            get
            {
                if (_tag != Tag.postAudioSwitchState)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioSwitchState\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.postAudioSwitchState : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PostAudioParameter member with wire tag 25. Initialize with this type selects the same
        /// tag.
        /// </summary>
        public Cyvavio.AudioEngine.Multiplexer.PostAudioParameter postAudioParameter
        {
            get
            {
                if (_tag != Tag.postAudioParameter)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioParameter\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.AudioEngine.Multiplexer.PostAudioParameter)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.postAudioParameter : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PostAudioMusicState member with wire tag 26. Initialize with this type selects the
        /// same tag.
        /// </summary>
        public Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState postAudioMusicState
        {
            get
            {
                if (_tag != Tag.postAudioMusicState)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioMusicState\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.postAudioMusicState : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// An AudioCallback member with wire tag 27, the last of the Multiplexer types. Initialize
        /// with this type selects the same tag.
        /// </summary>
        public Cyvavio.AudioEngine.Multiplexer.AudioCallback audioCallback
        {
            get
            {
                if (_tag != Tag.audioCallback)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"audioCallback\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.AudioEngine.Multiplexer.AudioCallback)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.audioCallback : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// The first of nine members whose types live in Cyvavio.DriveEngine.Audio, holding wire
        /// tags 28 to 36. This one uses tag 28, and Initialize with its type selects it.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.DispatchAudioVoiceEvent dispatchAudioVoiceEvent
        {
            get
            {
                if (_tag != Tag.dispatchAudioVoiceEvent)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"dispatchAudioVoiceEvent\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.DispatchAudioVoiceEvent)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.dispatchAudioVoiceEvent : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A DispatchAudioSourceEvent member with wire tag 29. Initialize with this type selects
        /// the same tag.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.DispatchAudioSourceEvent dispatchAudioSourceEvent
        {
            get
            {
                if (_tag != Tag.dispatchAudioSourceEvent)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"dispatchAudioSourceEvent\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.DispatchAudioSourceEvent)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.dispatchAudioSourceEvent : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A DispatchAudioGameSyncStateEvent member with wire tag 30. Initialize with this type
        /// selects the same tag.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.DispatchAudioGameSyncStateEvent dispatchAudioGameSyncStateEvent
        {
            get
            {
                if (_tag != Tag.dispatchAudioGameSyncStateEvent)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"dispatchAudioGameSyncStateEvent\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.DispatchAudioGameSyncStateEvent)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.dispatchAudioGameSyncStateEvent : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// The property and tag are named dispatchAudioCompletedResponse, while the stored type is
        /// DispatchAudioCompleteResponse. Wire tag 31.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.DispatchAudioCompleteResponse dispatchAudioCompletedResponse
        {
            get
            {
                if (_tag != Tag.dispatchAudioCompletedResponse)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"dispatchAudioCompletedResponse\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.DispatchAudioCompleteResponse)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.dispatchAudioCompletedResponse : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A SilenceAudioVoiceObject member with wire tag 32. Initialize with this type selects the
        /// same tag.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.SilenceAudioVoiceObject silenceAudioVoiceObject
        {
            get
            {
                if (_tag != Tag.silenceAudioVoiceObject)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"silenceAudioVoiceObject\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.SilenceAudioVoiceObject)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.silenceAudioVoiceObject : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A SilenceAudioSourceObject member with wire tag 33. Initialize with this type selects
        /// the same tag.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.SilenceAudioSourceObject silenceAudioSourceObject
        {
            get
            {
                if (_tag != Tag.silenceAudioSourceObject)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"silenceAudioSourceObject\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.SilenceAudioSourceObject)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.silenceAudioSourceObject : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PostUIAudioEvent member with wire tag 34. Initialize with this type selects the same
        /// tag.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.PostUIAudioEvent postUIAudioEvent
        {
            get
            {
                if (_tag != Tag.postUIAudioEvent)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"postUIAudioEvent\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.PostUIAudioEvent)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.postUIAudioEvent : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A DispatchSetAudioState member with wire tag 35. Initialize with this type selects the
        /// same tag.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.DispatchSetAudioState dispatchSetAudioState
        {
            get
            {
                if (_tag != Tag.dispatchSetAudioState)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"dispatchSetAudioState\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.DispatchSetAudioState)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.dispatchSetAudioState : Tag.INVALID;
                _state = value;
            }
        }
        /// <summary>
        /// A PostMusicTransition member with wire tag 36, the highest member tag. Initialize with
        /// this type selects the same tag.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.PostMusicTransition postMusicTransition
        {
            get
            {
                if (_tag != Tag.postMusicTransition)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot access union member \"postMusicTransition\" when a value of type {0} is stored.", _tag.ToString()));
                }
                return (Cyvavio.DriveEngine.Audio.PostMusicTransition)_state;
            }
            set
            {
                _tag = (null != value) ? Tag.postMusicTransition : Tag.INVALID;
                _state = value;
            }
        }

        /// <summary>
        /// Sets the tag from the compile-time type argument T, not from the runtime type of state,
        /// testing in order until the first match. For example, Initialize(new PingRequest(...))
        /// sets pingRequest (15) and returns this for chaining. A Buffer16 always ends as
        /// uiMessageData and a CLAD.Void always as requestLobbyData. The other members of those two
        /// types need their setters.
        /// </summary>
        public PlayerMessage Initialize<T>(T state)
        {
            // The slot is stored before the type tests, so each matching branch only sets the tag.
            // Unlike the setters, a null state with a listed T keeps that tag, and Pack and Size
            // then throw for it.
            _state = state;

            if (typeof(T) == typeof(Buffer16))
            {
                _tag = Tag.uiMessageData;
            }
            else if (typeof(T) == typeof(CLAD.Void))
            {
                _tag = Tag.requestLobbyData;
            }
            else if (typeof(T) == typeof(Buffer16))
            {
                _tag = Tag.responseLobbyData;
            }
            else if (typeof(T) == typeof(Buffer16))
            {
                _tag = Tag.requestVehicleSelect;
            }
            else if (typeof(T) == typeof(Buffer16))
            {
                _tag = Tag.responseVehicleSelect;
            }
            else if (typeof(T) == typeof(PlayerId))
            {
                _tag = Tag.requestPlayerData;
            }
            else if (typeof(T) == typeof(PlayerProfileInfo))
            {
                _tag = Tag.responsePlayerData;
            }
            else if (typeof(T) == typeof(PlayerAndVehicle))
            {
                _tag = Tag.playerRequestVehicleSelect;
            }
            else if (typeof(T) == typeof(PlayerAndTeam))
            {
                _tag = Tag.playerRequestTeamChange;
            }
            else if (typeof(T) == typeof(CLAD.Void))
            {
                _tag = Tag.hostReadyForGameStart;
            }
            else if (typeof(T) == typeof(CLAD.Void))
            {
                _tag = Tag.hostBackToLobby;
            }
            else if (typeof(T) == typeof(LobbyClientReadyToStart))
            {
                _tag = Tag.clientReadyForGameStart;
            }
            else if (typeof(T) == typeof(LobbyState))
            {
                _tag = Tag.clientStateUpdate;
            }
            else if (typeof(T) == typeof(PlayerEmotion))
            {
                _tag = Tag.emotionMessage;
            }
            else if (typeof(T) == typeof(Buffer16))
            {
                _tag = Tag.vehicleControllerMessage;
            }
            else if (typeof(T) == typeof(PingRequest))
            {
                _tag = Tag.pingRequest;
            }
            else if (typeof(T) == typeof(PingResponse))
            {
                _tag = Tag.pingResponse;
            }
            else if (typeof(T) == typeof(VehicleLoadout))
            {
                _tag = Tag.vehicleLoadout;
            }
            else if (typeof(T) == typeof(LobbySyncPlayerReady))
            {
                _tag = Tag.lobbySyncPlayerReady;
            }
            else if (typeof(T) == typeof(CLAD.Void))
            {
                _tag = Tag.trackScanCompleted;
            }
            else if (typeof(T) == typeof(LobbySyncAllPlayersReady))
            {
                _tag = Tag.lobbySyncAllPlayersReady;
            }
            else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioEvent))
            {
                _tag = Tag.postAudioEvent;
            }
            else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents))
            {
                _tag = Tag.stopAllAudioEvents;
            }
            else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioGameState))
            {
                _tag = Tag.postAudioGameState;
            }
            else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState))
            {
                _tag = Tag.postAudioSwitchState;
            }
            else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioParameter))
            {
                _tag = Tag.postAudioParameter;
            }
            else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState))
            {
                _tag = Tag.postAudioMusicState;
            }
            else if (typeof(T) == typeof(Cyvavio.AudioEngine.Multiplexer.AudioCallback))
            {
                _tag = Tag.audioCallback;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.DispatchAudioVoiceEvent))
            {
                _tag = Tag.dispatchAudioVoiceEvent;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.DispatchAudioSourceEvent))
            {
                _tag = Tag.dispatchAudioSourceEvent;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.DispatchAudioGameSyncStateEvent))
            {
                _tag = Tag.dispatchAudioGameSyncStateEvent;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.DispatchAudioCompleteResponse))
            {
                _tag = Tag.dispatchAudioCompletedResponse;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.SilenceAudioVoiceObject))
            {
                _tag = Tag.silenceAudioVoiceObject;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.SilenceAudioSourceObject))
            {
                _tag = Tag.silenceAudioSourceObject;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.PostUIAudioEvent))
            {
                _tag = Tag.postUIAudioEvent;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.DispatchSetAudioState))
            {
                _tag = Tag.dispatchSetAudioState;
            }
            else if (typeof(T) == typeof(Cyvavio.DriveEngine.Audio.PostMusicTransition))
            {
                _tag = Tag.postMusicTransition;
            }
            else
            {
                // A type with no branch empties the message instead of storing an object no getter
                // could return. This includes a base type such as object passed as T, even when
                // the value inside is a listed type.
                _state = null;
                _tag = Tag.INVALID;
            }
            // Returning this allows new PlayerMessage().Initialize(x) in one expression.
            return this;
        }
        /// <summary>
        /// The BinaryReader wrapping the stream is never disposed, so the caller's stream stays
        /// open after decoding.
        /// </summary>
        public void Unpack(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }
        /// <summary>
        /// Reads one byte as the tag, then lets the matching member constructor consume its payload
        /// from the same reader, so the reader must sit at the start of a packed message. If
        /// ReadByte or a member constructor throws, that exception propagates before any setter
        /// runs and the message keeps its previous contents, though the reader may already have
        /// advanced.
        /// </summary>
        public void Unpack(BinaryReader reader)
        {
            Tag tag = (Tag)reader.ReadByte();
            switch(tag)
            {
            case Tag.uiMessageData:
                // Each case assigns through the property setter, which sets _tag and _state
                // together, so a decoded message is immediately readable through the matching
                // getter.
                uiMessageData = new Buffer16(reader);
                break;
            case Tag.requestLobbyData:
                // CLAD.Void members are still built from the reader. This mirrors Pack, which
                // calls their Pack, so the read and write paths consume the same bytes.
                requestLobbyData = new CLAD.Void(reader);
                break;
            case Tag.responseLobbyData:
                responseLobbyData = new Buffer16(reader);
                break;
            case Tag.requestVehicleSelect:
                requestVehicleSelect = new Buffer16(reader);
                break;
            case Tag.responseVehicleSelect:
                responseVehicleSelect = new Buffer16(reader);
                break;
            case Tag.requestPlayerData:
                requestPlayerData = new PlayerId(reader);
                break;
            case Tag.responsePlayerData:
                responsePlayerData = new PlayerProfileInfo(reader);
                break;
            case Tag.playerRequestVehicleSelect:
                playerRequestVehicleSelect = new PlayerAndVehicle(reader);
                break;
            case Tag.playerRequestTeamChange:
                playerRequestTeamChange = new PlayerAndTeam(reader);
                break;
            case Tag.hostReadyForGameStart:
                hostReadyForGameStart = new CLAD.Void(reader);
                break;
            case Tag.hostBackToLobby:
                hostBackToLobby = new CLAD.Void(reader);
                break;
            case Tag.clientReadyForGameStart:
                clientReadyForGameStart = new LobbyClientReadyToStart(reader);
                break;
            case Tag.clientStateUpdate:
                clientStateUpdate = new LobbyState(reader);
                break;
            case Tag.emotionMessage:
                emotionMessage = new PlayerEmotion(reader);
                break;
            case Tag.vehicleControllerMessage:
                vehicleControllerMessage = new Buffer16(reader);
                break;
            case Tag.pingRequest:
                pingRequest = new PingRequest(reader);
                break;
            case Tag.pingResponse:
                pingResponse = new PingResponse(reader);
                break;
            case Tag.vehicleLoadout:
                vehicleLoadout = new VehicleLoadout(reader);
                break;
            case Tag.lobbySyncPlayerReady:
                lobbySyncPlayerReady = new LobbySyncPlayerReady(reader);
                break;
            case Tag.trackScanCompleted:
                trackScanCompleted = new CLAD.Void(reader);
                break;
            case Tag.lobbySyncAllPlayersReady:
                lobbySyncAllPlayersReady = new LobbySyncAllPlayersReady(reader);
                break;
            case Tag.postAudioEvent:
                postAudioEvent = new Cyvavio.AudioEngine.Multiplexer.PostAudioEvent(reader);
                break;
            case Tag.stopAllAudioEvents:
                stopAllAudioEvents = new Cyvavio.AudioEngine.Multiplexer.StopAllAudioEvents(reader);
                break;
            case Tag.postAudioGameState:
                postAudioGameState = new Cyvavio.AudioEngine.Multiplexer.PostAudioGameState(reader);
                break;
            case Tag.postAudioSwitchState:
                postAudioSwitchState = new Cyvavio.AudioEngine.Multiplexer.PostAudioSwitchState(reader);
                break;
            case Tag.postAudioParameter:
                postAudioParameter = new Cyvavio.AudioEngine.Multiplexer.PostAudioParameter(reader);
                break;
            case Tag.postAudioMusicState:
                postAudioMusicState = new Cyvavio.AudioEngine.Multiplexer.PostAudioMusicState(reader);
                break;
            case Tag.audioCallback:
                audioCallback = new Cyvavio.AudioEngine.Multiplexer.AudioCallback(reader);
                break;
            case Tag.dispatchAudioVoiceEvent:
                dispatchAudioVoiceEvent = new Cyvavio.DriveEngine.Audio.DispatchAudioVoiceEvent(reader);
                break;
            case Tag.dispatchAudioSourceEvent:
                dispatchAudioSourceEvent = new Cyvavio.DriveEngine.Audio.DispatchAudioSourceEvent(reader);
                break;
            case Tag.dispatchAudioGameSyncStateEvent:
                dispatchAudioGameSyncStateEvent = new Cyvavio.DriveEngine.Audio.DispatchAudioGameSyncStateEvent(reader);
                break;
            case Tag.dispatchAudioCompletedResponse:
                dispatchAudioCompletedResponse = new Cyvavio.DriveEngine.Audio.DispatchAudioCompleteResponse(reader);
                break;
            case Tag.silenceAudioVoiceObject:
                silenceAudioVoiceObject = new Cyvavio.DriveEngine.Audio.SilenceAudioVoiceObject(reader);
                break;
            case Tag.silenceAudioSourceObject:
                silenceAudioSourceObject = new Cyvavio.DriveEngine.Audio.SilenceAudioSourceObject(reader);
                break;
            case Tag.postUIAudioEvent:
                postUIAudioEvent = new Cyvavio.DriveEngine.Audio.PostUIAudioEvent(reader);
                break;
            case Tag.dispatchSetAudioState:
                dispatchSetAudioState = new Cyvavio.DriveEngine.Audio.DispatchSetAudioState(reader);
                break;
            case Tag.postMusicTransition:
                postMusicTransition = new Cyvavio.DriveEngine.Audio.PostMusicTransition(reader);
                break;
            }
            // For a known tag this repeats what the setter already set. For a byte with no case,
            // such as 40, no payload is read and this is the only change: GetTag returns (Tag)40
            // while _state keeps what it held before. A byte of 255 becomes INVALID the same way.
            _tag = tag;
        }

        /// <summary>
        /// The BinaryWriter wrapping the stream is not disposed, so the caller's stream stays open
        /// after writing.
        /// </summary>
        public void Pack(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack (writer);
        }
        /// <summary>
        /// Writes the tag byte before the payload, which is the order Unpack reads. An empty
        /// message writes only the byte 255 with no payload, because no case matches INVALID.
        /// </summary>
        public void Pack(BinaryWriter writer)
        {
            // Casting to byte keeps every tag intact, because all Tag values lie between 0 and
            // 255.
            writer.Write((byte)GetTag());
            switch(GetTag())
            {
            case Tag.uiMessageData:
                // This is reached when Initialize stored a null under a listed type, for example
                // Initialize<Buffer16>(null), which leaves the tag uiMessageData with a null slot.
                // The tag byte has already been written when this throws, so the writer ends up
                // holding a partial message.
                if(uiMessageData == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                // The member writes its own encoding. Its byte count has to equal its Size for
                // this message's Size to match what Pack writes.
                uiMessageData.Pack(writer);
                break;
            case Tag.requestLobbyData:
                // The same null guard repeats for every member below. Setters never produce this
                // state, so only Initialize with a null value reaches the throw.
                if(requestLobbyData == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                requestLobbyData.Pack(writer);
                break;
            case Tag.responseLobbyData:
                if(responseLobbyData == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                responseLobbyData.Pack(writer);
                break;
            case Tag.requestVehicleSelect:
                if(requestVehicleSelect == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                requestVehicleSelect.Pack(writer);
                break;
            case Tag.responseVehicleSelect:
                if(responseVehicleSelect == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                responseVehicleSelect.Pack(writer);
                break;
            case Tag.requestPlayerData:
                if(requestPlayerData == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                requestPlayerData.Pack(writer);
                break;
            case Tag.responsePlayerData:
                if(responsePlayerData == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                responsePlayerData.Pack(writer);
                break;
            case Tag.playerRequestVehicleSelect:
                if(playerRequestVehicleSelect == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                playerRequestVehicleSelect.Pack(writer);
                break;
            case Tag.playerRequestTeamChange:
                if(playerRequestTeamChange == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                playerRequestTeamChange.Pack(writer);
                break;
            case Tag.hostReadyForGameStart:
                if(hostReadyForGameStart == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                hostReadyForGameStart.Pack(writer);
                break;
            case Tag.hostBackToLobby:
                if(hostBackToLobby == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                hostBackToLobby.Pack(writer);
                break;
            case Tag.clientReadyForGameStart:
                if(clientReadyForGameStart == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                clientReadyForGameStart.Pack(writer);
                break;
            case Tag.clientStateUpdate:
                if(clientStateUpdate == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                clientStateUpdate.Pack(writer);
                break;
            case Tag.emotionMessage:
                if(emotionMessage == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                emotionMessage.Pack(writer);
                break;
            case Tag.vehicleControllerMessage:
                if(vehicleControllerMessage == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                vehicleControllerMessage.Pack(writer);
                break;
            case Tag.pingRequest:
                if(pingRequest == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                pingRequest.Pack(writer);
                break;
            case Tag.pingResponse:
                if(pingResponse == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                pingResponse.Pack(writer);
                break;
            case Tag.vehicleLoadout:
                if(vehicleLoadout == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                vehicleLoadout.Pack(writer);
                break;
            case Tag.lobbySyncPlayerReady:
                if(lobbySyncPlayerReady == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                lobbySyncPlayerReady.Pack(writer);
                break;
            case Tag.trackScanCompleted:
                if(trackScanCompleted == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                trackScanCompleted.Pack(writer);
                break;
            case Tag.lobbySyncAllPlayersReady:
                if(lobbySyncAllPlayersReady == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                lobbySyncAllPlayersReady.Pack(writer);
                break;
            case Tag.postAudioEvent:
                if(postAudioEvent == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                postAudioEvent.Pack(writer);
                break;
            case Tag.stopAllAudioEvents:
                if(stopAllAudioEvents == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                stopAllAudioEvents.Pack(writer);
                break;
            case Tag.postAudioGameState:
                if(postAudioGameState == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                postAudioGameState.Pack(writer);
                break;
            case Tag.postAudioSwitchState:
                if(postAudioSwitchState == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                postAudioSwitchState.Pack(writer);
                break;
            case Tag.postAudioParameter:
                if(postAudioParameter == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                postAudioParameter.Pack(writer);
                break;
            case Tag.postAudioMusicState:
                if(postAudioMusicState == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                postAudioMusicState.Pack(writer);
                break;
            case Tag.audioCallback:
                if(audioCallback == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                audioCallback.Pack(writer);
                break;
            case Tag.dispatchAudioVoiceEvent:
                if(dispatchAudioVoiceEvent == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                dispatchAudioVoiceEvent.Pack(writer);
                break;
            case Tag.dispatchAudioSourceEvent:
                if(dispatchAudioSourceEvent == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                dispatchAudioSourceEvent.Pack(writer);
                break;
            case Tag.dispatchAudioGameSyncStateEvent:
                if(dispatchAudioGameSyncStateEvent == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                dispatchAudioGameSyncStateEvent.Pack(writer);
                break;
            case Tag.dispatchAudioCompletedResponse:
                if(dispatchAudioCompletedResponse == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                dispatchAudioCompletedResponse.Pack(writer);
                break;
            case Tag.silenceAudioVoiceObject:
                if(silenceAudioVoiceObject == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                silenceAudioVoiceObject.Pack(writer);
                break;
            case Tag.silenceAudioSourceObject:
                if(silenceAudioSourceObject == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                silenceAudioSourceObject.Pack(writer);
                break;
            case Tag.postUIAudioEvent:
                if(postUIAudioEvent == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                postUIAudioEvent.Pack(writer);
                break;
            case Tag.dispatchSetAudioState:
                if(dispatchSetAudioState == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                dispatchSetAudioState.Pack(writer);
                break;
            case Tag.postMusicTransition:
                if(postMusicTransition == null)
                {
                    throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                postMusicTransition.Pack(writer);
                break;
            }
        }
        /// <summary>
        /// Predicts the bytes Pack writes: one for the tag plus the member's Size. For example, a
        /// member whose Size is 8 gives 9, and an empty or unknown-tag message gives 1. It throws
        /// on the same tagged-null slot as Pack, so reading Size first catches that case before any
        /// byte reaches the writer.
        /// </summary>
        public int Size
        {
            get
            {
                // Starts at 1 for the tag byte that Pack writes ahead of every payload, including
                // an empty message.
                int result = 1;
                switch(GetTag())
                {
                case Tag.uiMessageData:
                    // This is the same guard as in Pack with a different message text. A tagged
                    // null slot can neither be measured nor sent.
                    if(uiMessageData == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += uiMessageData.Size;
                    break;
                case Tag.requestLobbyData:
                    if(requestLobbyData == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += requestLobbyData.Size;
                    break;
                case Tag.responseLobbyData:
                    if(responseLobbyData == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += responseLobbyData.Size;
                    break;
                case Tag.requestVehicleSelect:
                    if(requestVehicleSelect == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += requestVehicleSelect.Size;
                    break;
                case Tag.responseVehicleSelect:
                    if(responseVehicleSelect == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += responseVehicleSelect.Size;
                    break;
                case Tag.requestPlayerData:
                    if(requestPlayerData == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += requestPlayerData.Size;
                    break;
                case Tag.responsePlayerData:
                    if(responsePlayerData == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += responsePlayerData.Size;
                    break;
                case Tag.playerRequestVehicleSelect:
                    if(playerRequestVehicleSelect == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += playerRequestVehicleSelect.Size;
                    break;
                case Tag.playerRequestTeamChange:
                    if(playerRequestTeamChange == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += playerRequestTeamChange.Size;
                    break;
                case Tag.hostReadyForGameStart:
                    if(hostReadyForGameStart == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += hostReadyForGameStart.Size;
                    break;
                case Tag.hostBackToLobby:
                    if(hostBackToLobby == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += hostBackToLobby.Size;
                    break;
                case Tag.clientReadyForGameStart:
                    if(clientReadyForGameStart == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += clientReadyForGameStart.Size;
                    break;
                case Tag.clientStateUpdate:
                    if(clientStateUpdate == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += clientStateUpdate.Size;
                    break;
                case Tag.emotionMessage:
                    if(emotionMessage == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += emotionMessage.Size;
                    break;
                case Tag.vehicleControllerMessage:
                    if(vehicleControllerMessage == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += vehicleControllerMessage.Size;
                    break;
                case Tag.pingRequest:
                    if(pingRequest == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += pingRequest.Size;
                    break;
                case Tag.pingResponse:
                    if(pingResponse == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += pingResponse.Size;
                    break;
                case Tag.vehicleLoadout:
                    if(vehicleLoadout == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += vehicleLoadout.Size;
                    break;
                case Tag.lobbySyncPlayerReady:
                    if(lobbySyncPlayerReady == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += lobbySyncPlayerReady.Size;
                    break;
                case Tag.trackScanCompleted:
                    if(trackScanCompleted == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += trackScanCompleted.Size;
                    break;
                case Tag.lobbySyncAllPlayersReady:
                    if(lobbySyncAllPlayersReady == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += lobbySyncAllPlayersReady.Size;
                    break;
                case Tag.postAudioEvent:
                    if(postAudioEvent == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += postAudioEvent.Size;
                    break;
                case Tag.stopAllAudioEvents:
                    if(stopAllAudioEvents == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += stopAllAudioEvents.Size;
                    break;
                case Tag.postAudioGameState:
                    if(postAudioGameState == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += postAudioGameState.Size;
                    break;
                case Tag.postAudioSwitchState:
                    if(postAudioSwitchState == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += postAudioSwitchState.Size;
                    break;
                case Tag.postAudioParameter:
                    if(postAudioParameter == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += postAudioParameter.Size;
                    break;
                case Tag.postAudioMusicState:
                    if(postAudioMusicState == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += postAudioMusicState.Size;
                    break;
                case Tag.audioCallback:
                    if(audioCallback == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += audioCallback.Size;
                    break;
                case Tag.dispatchAudioVoiceEvent:
                    if(dispatchAudioVoiceEvent == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += dispatchAudioVoiceEvent.Size;
                    break;
                case Tag.dispatchAudioSourceEvent:
                    if(dispatchAudioSourceEvent == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += dispatchAudioSourceEvent.Size;
                    break;
                case Tag.dispatchAudioGameSyncStateEvent:
                    if(dispatchAudioGameSyncStateEvent == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += dispatchAudioGameSyncStateEvent.Size;
                    break;
                case Tag.dispatchAudioCompletedResponse:
                    if(dispatchAudioCompletedResponse == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += dispatchAudioCompletedResponse.Size;
                    break;
                case Tag.silenceAudioVoiceObject:
                    if(silenceAudioVoiceObject == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += silenceAudioVoiceObject.Size;
                    break;
                case Tag.silenceAudioSourceObject:
                    if(silenceAudioSourceObject == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += silenceAudioSourceObject.Size;
                    break;
                case Tag.postUIAudioEvent:
                    if(postUIAudioEvent == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += postUIAudioEvent.Size;
                    break;
                case Tag.dispatchSetAudioState:
                    if(dispatchSetAudioState == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += dispatchSetAudioState.Size;
                    break;
                case Tag.postMusicTransition:
                    if(postMusicTransition == null)
                    {
                        throw new System.InvalidOperationException("Messages may not have null members.");
                    }
                    result += postMusicTransition.Size;
                    break;
                }
                // An INVALID tag or an unknown tag falls through every case and returns 1.
                return result;
            }
        }

        /// <summary>
        /// A null left operand is handled here because calling Equals on it would throw. Two nulls
        /// compare equal, and a null against a non-null message does not.
        /// </summary>
        public static bool operator ==(PlayerMessage a, PlayerMessage b)
        {
            if (ReferenceEquals(a,null))
            {
                return ReferenceEquals(b,null);
            }
            return a.Equals(b);
        }
        /// <summary>
        /// Defined through == so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(PlayerMessage a, PlayerMessage b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Any object that is not a PlayerMessage becomes null through the as cast, and the typed
        /// overload returns false for it.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals (obj as PlayerMessage);
        }

        /// <summary>
        /// Messages are equal when their tags match and object.Equals holds for their slots. Two
        /// separately decoded payloads therefore compare equal only if the payload type overrides
        /// Equals; otherwise reference identity decides. Two empty fresh messages are equal, since
        /// both hold INVALID and null.
        /// </summary>
        public bool Equals(PlayerMessage p)
        {
            if (ReferenceEquals (p, null))
            {
                return false;
            }
            return _tag == p._tag && object.Equals(_state, p._state);
        }

        /// <summary>
        /// Mixes tag and slot so that equal messages hash alike, provided the payload's GetHashCode
        /// agrees with its Equals. For example, tag pingRequest (15) with a null slot gives
        /// (17*23+15)*23 = 9338. Overflow on large payload hashes wraps silently in the default
        /// unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 17;
            result = result * 23 + _tag.GetHashCode();
            result = result * 23 + (_state == null ? 0 : _state.GetHashCode());
            return result;
        }


        /// <summary>
        /// These numbers are the wire format: Pack writes them as the first byte and Unpack casts
        /// the byte straight back. Renumbering an entry therefore changes what every peer decodes.
        /// Member tags run 0 to 36 without gaps, and each one has its own property, its own Unpack,
        /// Pack and Size cases, and, except for repeated types, an Initialize branch.
        /// </summary>
        public enum Tag
        {
            uiMessageData = 0,
            requestLobbyData = 1,
            responseLobbyData = 2,
            requestVehicleSelect = 3,
            responseVehicleSelect = 4,
            requestPlayerData = 5,
            responsePlayerData = 6,
            playerRequestVehicleSelect = 7,
            playerRequestTeamChange = 8,
            hostReadyForGameStart = 9,
            hostBackToLobby = 10,
            clientReadyForGameStart = 11,
            clientStateUpdate = 12,
            emotionMessage = 13,
            vehicleControllerMessage = 14,
            pingRequest = 15,
            pingResponse = 16,
            vehicleLoadout = 17,
            lobbySyncPlayerReady = 18,
            trackScanCompleted = 19,
            lobbySyncAllPlayersReady = 20,
            postAudioEvent = 21,
            stopAllAudioEvents = 22,
            postAudioGameState = 23,
            postAudioSwitchState = 24,
            postAudioParameter = 25,
            postAudioMusicState = 26,
            audioCallback = 27,
            dispatchAudioVoiceEvent = 28,
            dispatchAudioSourceEvent = 29,
            dispatchAudioGameSyncStateEvent = 30,
            dispatchAudioCompletedResponse = 31,
            silenceAudioVoiceObject = 32,
            silenceAudioSourceObject = 33,
            postUIAudioEvent = 34,
            dispatchSetAudioState = 35,
            postMusicTransition = 36,
            /// <summary>
            /// 255 is the largest value one byte can hold, so it stays clear of member tags as new
            /// members take numbers from 37 upward.
            /// </summary>
            INVALID = 255
        };
    }
}
