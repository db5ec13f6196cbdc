/*
 * Holds one command for the engine as a tagged union. A single object field carries the payload,
 * and a Tag field records which member it belongs to, so at most one member can be read at a time.
 * A caller either builds an empty message and assigns one property, or builds it from a stream or
 * reader. A receiver calls GetTag() to decide which property to read. Each setter writes the tag
 * and the payload together, and each getter compares the stored tag with its own before casting,
 * throwing on a mismatch. Many members carry CLAD.Void, so for those the tag alone tells the
 * commands apart.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
    public partial class ToEngineMessage
    {
        /// <summary>
        /// This leaves the message empty with tag INVALID. Assign exactly one member before use.
        /// </summary>
        public ToEngineMessage() { }
        /// <summary>
        /// This builds the message by unpacking it from the stream. Tag and payload come from the
        /// data read.
        /// </summary>
        public ToEngineMessage(System.IO.Stream stream) { Unpack(stream); }
        /// <summary>
        /// This builds the message from a reader that is already open, for callers that read
        /// several values from one source.
        /// </summary>
        public ToEngineMessage(System.IO.BinaryReader reader) { Unpack(reader); }
        
        /// <summary>
        /// This holds the one payload currently stored. The setters always assign it together with
        /// _tag, so its runtime type matches the tag and the getters' casts cannot fail.
        /// </summary>
        private object _state;
        /// <summary>
        /// This starts as INVALID with a null state, so a freshly built message holds no payload
        /// and every member getter throws until a setter runs.
        /// </summary>
        private Tag _tag = Tag.INVALID;
        
        /// <summary>
        /// This returns INVALID when no payload is stored, including after a member was set to
        /// null.
        /// </summary>
        public Tag GetTag()
        {
            // The value reflects only the most recent setter call, because each setter overwrites
            // the same field. For example, assigning addAI and then startGame makes this return
            // startGame, and the addAI payload is gone.
            return _tag;
        }
        
        /// <summary>
        /// This returns the raw payload, or null when the tag is INVALID. Several tags share the
        /// same payload type (CLAD.Void), so the object's type alone cannot identify the message;
        /// pair it with GetTag().
        /// </summary>
        public object GetState()
        {
            // Returning the field never throws, unlike the typed properties, and no cast is
            // applied. A caller that knows the tag can cast the result itself, or read the
            // matching property to get the tag check and the cast in one step.
            return _state;
        }
        
        /// <summary>
        /// Ping and the four debug console members after it use PascalCase tags that match their
        /// payload type names. From requestNotificationPrompt on, tags are camelCase, and payload
        /// types are either CLAD.Void or a PascalCase type that usually, but not always, matches
        /// the tag. So a type name cannot be derived from a tag name by rule.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.Ping Ping
        {
            get 
            {
                // This is the pattern shared by every getter. It reads only when the stored tag
                // matches, and otherwise throws InvalidOperationException naming the current tag.
                // After a null assignment that name is INVALID. Callers should check GetTag()
                // first.
                if(_tag != Tag.Ping)
                {
                    // Concatenating _tag uses the enum's ToString, so the text names the stored
                    // member. For example, reading Ping while addAI is stored throws "Cannot
                    // access union member "Ping" when a value of type addAI is stored."
                    throw new System.InvalidOperationException("Cannot access union member \"Ping\" when a value of type " + _tag +" is stored.");
                }
                // This line runs only after the tag matched. The setter stores a Ping under this
                // tag and nothing else, which is what lets the cast here skip any type test of its
                // own.
                return (Cyvavio.DriveEngine.ExternalInterface.Ping)_state;
            }
            set 
            {
                // This is the pattern shared by every setter. A non-null value sets the tag and
                // state together. Null resets the tag to INVALID and stores null, which clears
                // whatever payload was there before. There is no way to store a null payload under
                // a real tag.
                _tag = value != null ? Tag.Ping : Tag.INVALID;
                // Storing the new value drops any earlier payload from this message. For example,
                // a message holding a SetAI becomes a Ping message, and the SetAI object can no
                // longer be reached through it.
                _state = value;
            }
        }
        
        /// <summary>
        /// Each of the four debug console members has its own tag and shares the one payload slot.
        /// Assigning any of them replaces the others, so one message carries exactly one debug
        /// console request.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.GetAllDebugConsoleVarMessage GetAllDebugConsoleVarMessage
        {
            get 
            {
                if(_tag != Tag.GetAllDebugConsoleVarMessage)
                {
                    // Before anything has been assigned, this throws with text ending "a value of
                    // type INVALID is stored.". A message reached by assigning null to any member
                    // gives the same text.
                    throw new System.InvalidOperationException("Cannot access union member \"GetAllDebugConsoleVarMessage\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.GetAllDebugConsoleVarMessage)_state;
            }
            set 
            {
                _tag = value != null ? Tag.GetAllDebugConsoleVarMessage : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// A typical build is new ToEngineMessage() followed by one assignment to this property.
        /// The message is then tagged SetDebugConsoleVarMessage, and the other debug console
        /// getters throw.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SetDebugConsoleVarMessage SetDebugConsoleVarMessage
        {
            get 
            {
                if(_tag != Tag.SetDebugConsoleVarMessage)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"SetDebugConsoleVarMessage\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetDebugConsoleVarMessage)_state;
            }
            set 
            {
                _tag = value != null ? Tag.SetDebugConsoleVarMessage : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The getter returns whatever object was assigned under this tag and does not inspect the
        /// payload's own fields. An assigned RunDebugConsoleFuncMessage is handed back as it was
        /// set.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.RunDebugConsoleFuncMessage RunDebugConsoleFuncMessage
        {
            get 
            {
                if(_tag != Tag.RunDebugConsoleFuncMessage)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"RunDebugConsoleFuncMessage\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.RunDebugConsoleFuncMessage)_state;
            }
            set 
            {
                _tag = value != null ? Tag.RunDebugConsoleFuncMessage : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This name differs from GetAllDebugConsoleVarMessage only by the missing All, but the
        /// tags are distinct. Reading one after assigning the other throws, naming the assigned one
        /// as the stored tag.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.GetDebugConsoleVarMessage GetDebugConsoleVarMessage
        {
            get 
            {
                if(_tag != Tag.GetDebugConsoleVarMessage)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"GetDebugConsoleVarMessage\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.GetDebugConsoleVarMessage)_state;
            }
            set 
            {
                _tag = value != null ? Tag.GetDebugConsoleVarMessage : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This is one of many members whose payload is CLAD.Void. Its meaning lies entirely in the
        /// tag. Reading it through another CLAD.Void member such as createLocalGame still throws,
        /// because the tag is checked, not the type.
        /// </summary>
        public CLAD.Void requestNotificationPrompt
        {
            get
            {
                if(_tag != Tag.requestNotificationPrompt)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"requestNotificationPrompt\" when a value of type " + _tag +" is stored.");
                }
                // Any non-null CLAD.Void instance passes the setter, so a new or reused instance
                // marks the message the same way. This cast returns that instance only while
                // requestNotificationPrompt is the current tag.
                return (CLAD.Void)_state;
            }
            set
            {
                // A CLAD.Void instance must still be passed in. Assigning null here clears the
                // message to INVALID instead of selecting requestNotificationPrompt.
                _tag = value != null ? Tag.requestNotificationPrompt : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The payload type comes from BaseStation.Clad rather than from this namespace, so this
        /// union depends on that namespace too. The tag check and cast work exactly as for the
        /// other members.
        /// </summary>
        public BaseStation.Clad.BsMessage bsMessage
        {
            get 
            {
                if(_tag != Tag.bsMessage)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"bsMessage\" when a value of type " + _tag +" is stored.");
                }
                return (BaseStation.Clad.BsMessage)_state;
            }
            set 
            {
                _tag = value != null ? Tag.bsMessage : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// createLocalGame, createHostGame and createClientGame are three separate CLAD.Void tags.
        /// Their payload type is identical, so only GetTag() tells which of the three was assigned.
        /// </summary>
        public CLAD.Void createLocalGame
        {
            get
            {
                if(_tag != Tag.createLocalGame)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"createLocalGame\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.createLocalGame : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void createHostGame
        {
            get
            {
                if(_tag != Tag.createHostGame)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"createHostGame\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                // For example, assigning createLocalGame and then createHostGame with the same
                // CLAD.Void instance leaves the tag at createHostGame with that same payload
                // object. Reading createLocalGame then throws.
                _tag = value != null ? Tag.createHostGame : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void createClientGame
        {
            get
            {
                if(_tag != Tag.createClientGame)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"createClientGame\" when a value of type " + _tag +" is stored.");
                }
                // Reading this getter works as a tag check. It returns the stored CLAD.Void only
                // while createClientGame is the current tag and throws otherwise.
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.createClientGame : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void clearAllLobbies
        {
            get
            {
                if(_tag != Tag.clearAllLobbies)
                {
                    // After createHostGame has been assigned, reading this member throws "Cannot
                    // access union member "clearAllLobbies" when a value of type createHostGame is
                    // stored."
                    throw new System.InvalidOperationException("Cannot access union member \"clearAllLobbies\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.clearAllLobbies : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The property name is the lowercase tag while the payload type is SetRoadMapFileName.
        /// Renaming one does not rename the other.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SetRoadMapFileName setRoadMapFileName
        {
            get 
            {
                if(_tag != Tag.setRoadMapFileName)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setRoadMapFileName\" when a value of type " + _tag +" is stored.");
                }
                // The setter accepts and the getter returns the same SetRoadMapFileName type, both
                // taken from the property type. Callers therefore never need a cast of their own,
                // and changing that type changes both ends together.
                return (Cyvavio.DriveEngine.ExternalInterface.SetRoadMapFileName)_state;
            }
            set 
            {
                _tag = value != null ? Tag.setRoadMapFileName : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The tag selectGameType and the type SelectGameType differ only in the case of the first
        /// letter, a pattern most typed members below follow. GetTag() reports the camelCase form.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SelectGameType selectGameType
        {
            get 
            {
                if(_tag != Tag.selectGameType)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"selectGameType\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SelectGameType)_state;
            }
            set 
            {
                _tag = value != null ? Tag.selectGameType : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Although the name reads like an on/off switch, this member holds a whole
        /// SetPrototypeVehicleLineupEnabled object. A caller builds that object and assigns it.
        /// Assigning null clears the message instead of standing for a false value.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SetPrototypeVehicleLineupEnabled setPrototypeVehicleLineupEnabled
        {
            get 
            {
                if(_tag != Tag.setPrototypeVehicleLineupEnabled)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setPrototypeVehicleLineupEnabled\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetPrototypeVehicleLineupEnabled)_state;
            }
            set 
            {
                _tag = value != null ? Tag.setPrototypeVehicleLineupEnabled : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Whatever the SetIsTutorial object contains travels inside that object. The tag only says
        /// which member is set, so a receiver reads this property once GetTag() returns
        /// setIsTutorial.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SetIsTutorial setIsTutorial
        {
            get 
            {
                if(_tag != Tag.setIsTutorial)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setIsTutorial\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetIsTutorial)_state;
            }
            set 
            {
                _tag = value != null ? Tag.setIsTutorial : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.SetPowerZonesActive setPowerZonesActive
        {
            get 
            {
                if(_tag != Tag.setPowerZonesActive)
                {
                    // For example, reading this while setIsTutorial is stored throws with text
                    // ending "a value of type setIsTutorial is stored."
                    throw new System.InvalidOperationException("Cannot access union member \"setPowerZonesActive\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetPowerZonesActive)_state;
            }
            set 
            {
                _tag = value != null ? Tag.setPowerZonesActive : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.SetSupportItemsEnabled setSupportItemsEnabled
        {
            get 
            {
                if(_tag != Tag.setSupportItemsEnabled)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setSupportItemsEnabled\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetSupportItemsEnabled)_state;
            }
            set 
            {
                // Assigning a new SetSupportItemsEnabled replaces the earlier one rather than
                // merging with it. The message keeps only the last object assigned.
                _tag = value != null ? Tag.setSupportItemsEnabled : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The payload type here is PlayerVehicleRequest, not a type named after the tag.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.PlayerVehicleRequest vehicleSelectRequest
        {
            get 
            {
                if(_tag != Tag.vehicleSelectRequest)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"vehicleSelectRequest\" when a value of type " + _tag +" is stored.");
                }
                // The cast target matches the setter's parameter type because both come from the
                // property type. Changing the property type to something other than
                // PlayerVehicleRequest changes both together.
                return (Cyvavio.DriveEngine.ExternalInterface.PlayerVehicleRequest)_state;
            }
            set 
            {
                _tag = value != null ? Tag.vehicleSelectRequest : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This connect member carries a ConnectVehicleForLocalPlayer payload, while
        /// disconnectVehicleForLocalPlayer carries only CLAD.Void. Code that builds both commands
        /// cannot share one payload type.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForLocalPlayer connectVehicleForLocalPlayer
        {
            get 
            {
                if(_tag != Tag.connectVehicleForLocalPlayer)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"connectVehicleForLocalPlayer\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForLocalPlayer)_state;
            }
            set 
            {
                _tag = value != null ? Tag.connectVehicleForLocalPlayer : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The player and slot variants of connect and disconnect each have their own payload type,
        /// so there are four distinct types for four distinct tags, and none can be read through
        /// another.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForPlayer connectVehicleForPlayer
        {
            get 
            {
                if(_tag != Tag.connectVehicleForPlayer)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"connectVehicleForPlayer\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForPlayer)_state;
            }
            set 
            {
                _tag = value != null ? Tag.connectVehicleForPlayer : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForSlot connectVehicleForSlot
        {
            get 
            {
                if(_tag != Tag.connectVehicleForSlot)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"connectVehicleForSlot\" when a value of type " + _tag +" is stored.");
                }
                // Only a stored connectVehicleForSlot tag reaches this cast. A message carrying
                // connectVehicleForPlayer throws at the check above instead of being converted.
                return (Cyvavio.DriveEngine.ExternalInterface.ConnectVehicleForSlot)_state;
            }
            set 
            {
                _tag = value != null ? Tag.connectVehicleForSlot : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Unlike the player and slot disconnects that follow, this member takes CLAD.Void, so its
        /// tag alone identifies it.
        /// </summary>
        public CLAD.Void disconnectVehicleForLocalPlayer
        {
            get
            {
                if(_tag != Tag.disconnectVehicleForLocalPlayer)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"disconnectVehicleForLocalPlayer\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.disconnectVehicleForLocalPlayer : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForPlayer disconnectVehicleForPlayer
        {
            get 
            {
                if(_tag != Tag.disconnectVehicleForPlayer)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"disconnectVehicleForPlayer\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForPlayer)_state;
            }
            set 
            {
                // Assigning this after connectVehicleForPlayer replaces the connect command,
                // because the message holds a single command.
                _tag = value != null ? Tag.disconnectVehicleForPlayer : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForSlot disconnectVehicleForSlot
        {
            get 
            {
                if(_tag != Tag.disconnectVehicleForSlot)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"disconnectVehicleForSlot\" when a value of type " + _tag +" is stored.");
                }
                // This returns the DisconnectVehicleForSlot object that was assigned, and only
                // while disconnectVehicleForSlot is the current tag.
                return (Cyvavio.DriveEngine.ExternalInterface.DisconnectVehicleForSlot)_state;
            }
            set 
            {
                _tag = value != null ? Tag.disconnectVehicleForSlot : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Its payload is CLAD.Void, as is disableTeams below, while enableTeams between them
        /// carries an EnableTeams object. Of these three team members, only enableTeams has a typed
        /// payload.
        /// </summary>
        public CLAD.Void toggleTeamSelectionEnabled
        {
            get
            {
                if(_tag != Tag.toggleTeamSelectionEnabled)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"toggleTeamSelectionEnabled\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.toggleTeamSelectionEnabled : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.EnableTeams enableTeams
        {
            get 
            {
                if(_tag != Tag.enableTeams)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"enableTeams\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.EnableTeams)_state;
            }
            set 
            {
                // A non-null EnableTeams switches the tag to enableTeams, replacing whatever
                // earlier command, including toggleTeamSelectionEnabled or disableTeams, the
                // message held.
                _tag = value != null ? Tag.enableTeams : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Because enableTeams and disableTeams take different payload types, code that builds
        /// either one must pick the property by name. No single setter covers both.
        /// </summary>
        public CLAD.Void disableTeams
        {
            get
            {
                if(_tag != Tag.disableTeams)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"disableTeams\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.disableTeams : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This member and movePlayerToNextTeam each carry their own typed payload. Reading one
        /// after assigning the other throws, naming the assigned tag.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.ChangePlayerTeamAssignment changePlayerTeamAssignment
        {
            get 
            {
                if(_tag != Tag.changePlayerTeamAssignment)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"changePlayerTeamAssignment\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.ChangePlayerTeamAssignment)_state;
            }
            set 
            {
                _tag = value != null ? Tag.changePlayerTeamAssignment : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The MovePlayerToNextTeam object is returned exactly as it was assigned. This class does
        /// not inspect or change its contents.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.MovePlayerToNextTeam movePlayerToNextTeam
        {
            get 
            {
                if(_tag != Tag.movePlayerToNextTeam)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"movePlayerToNextTeam\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.MovePlayerToNextTeam)_state;
            }
            set 
            {
                _tag = value != null ? Tag.movePlayerToNextTeam : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// addAI, setAI, setSlotAI, removeAI and removeSlotAI each take their own payload type,
        /// while removeAllAI takes CLAD.Void. All six share the one slot, so one message carries
        /// one AI change.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.AddAI addAI
        {
            get 
            {
                if(_tag != Tag.addAI)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"addAI\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.AddAI)_state;
            }
            set 
            {
                _tag = value != null ? Tag.addAI : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.SetAI setAI
        {
            get 
            {
                if(_tag != Tag.setAI)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setAI\" when a value of type " + _tag +" is stored.");
                }
                // This cast runs only while the tag is setAI, so an assigned SetSlotAI never
                // reaches it even though the names are close.
                return (Cyvavio.DriveEngine.ExternalInterface.SetAI)_state;
            }
            set 
            {
                _tag = value != null ? Tag.setAI : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// setAI and setSlotAI differ in both tag and type. For example, reading setAI after
        /// assigning setSlotAI throws with text ending "a value of type setSlotAI is stored."
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SetSlotAI setSlotAI
        {
            get 
            {
                if(_tag != Tag.setSlotAI)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setSlotAI\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetSlotAI)_state;
            }
            set 
            {
                _tag = value != null ? Tag.setSlotAI : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.RemoveAI removeAI
        {
            get 
            {
                if(_tag != Tag.removeAI)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"removeAI\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.RemoveAI)_state;
            }
            set 
            {
                // A non-null RemoveAI replaces any earlier addAI or setAI command held by this
                // message, because only the most recent assignment is kept.
                _tag = value != null ? Tag.removeAI : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This is the slot counterpart of removeAI, with its own RemoveSlotAI payload and its own
        /// tag.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.RemoveSlotAI removeSlotAI
        {
            get 
            {
                if(_tag != Tag.removeSlotAI)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"removeSlotAI\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.RemoveSlotAI)_state;
            }
            set 
            {
                _tag = value != null ? Tag.removeSlotAI : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Of the AI removal members, only this one takes CLAD.Void, so it needs no payload beyond
        /// a CLAD.Void instance.
        /// </summary>
        public CLAD.Void removeAllAI
        {
            get
            {
                if(_tag != Tag.removeAllAI)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"removeAllAI\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.removeAllAI : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// setHostState and setClientState are separate typed members. A message tagged
        /// setHostState throws from setClientState and the reverse.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SetHostState setHostState
        {
            get 
            {
                if(_tag != Tag.setHostState)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setHostState\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetHostState)_state;
            }
            set 
            {
                _tag = value != null ? Tag.setHostState : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.SetClientState setClientState
        {
            get 
            {
                if(_tag != Tag.setClientState)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setClientState\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetClientState)_state;
            }
            set 
            {
                // Assigning a SetClientState object replaces an earlier setHostState value, so a
                // message never holds both states.
                _tag = value != null ? Tag.setClientState : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Despite the set prefix it shares with typed members such as setHostState, this member is
        /// CLAD.Void, so no value is passed beyond a CLAD.Void instance.
        /// </summary>
        public CLAD.Void setLootInsteadOfCoins
        {
            get
            {
                if(_tag != Tag.setLootInsteadOfCoins)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setLootInsteadOfCoins\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.setLootInsteadOfCoins : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This member and setMutatorState each carry their own typed payload, checked by tag like
        /// every other member.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SetGameLobbyType setGameLobbyType
        {
            get 
            {
                if(_tag != Tag.setGameLobbyType)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setGameLobbyType\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetGameLobbyType)_state;
            }
            set 
            {
                _tag = value != null ? Tag.setGameLobbyType : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.SetMutatorState setMutatorState
        {
            get 
            {
                if(_tag != Tag.setMutatorState)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setMutatorState\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetMutatorState)_state;
            }
            set 
            {
                // A non-null SetMutatorState becomes the single payload, and any earlier value
                // under another tag is dropped.
                _tag = value != null ? Tag.setMutatorState : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Unlike most typed members, this tag carries no verb prefix. The payload type
        /// ParadeConfig still differs from the tag only in the case of the first letter.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.ParadeConfig paradeConfig
        {
            get 
            {
                if(_tag != Tag.paradeConfig)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"paradeConfig\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.ParadeConfig)_state;
            }
            set 
            {
                _tag = value != null ? Tag.paradeConfig : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This request-style member carries a RequestLobbyUpdate object, while requestScenarioList
        /// further down carries only CLAD.Void. The request prefix does not tell whether a payload
        /// is typed.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.RequestLobbyUpdate requestLobbyUpdate
        {
            get 
            {
                if(_tag != Tag.requestLobbyUpdate)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"requestLobbyUpdate\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.RequestLobbyUpdate)_state;
            }
            set 
            {
                _tag = value != null ? Tag.requestLobbyUpdate : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// backToLobby, readyForGameStart, startGame, stopGame, rematch and resetGame form a run of
        /// six CLAD.Void members. A receiver can tell them apart only with GetTag().
        /// </summary>
        public CLAD.Void backToLobby
        {
            get
            {
                if(_tag != Tag.backToLobby)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"backToLobby\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.backToLobby : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void readyForGameStart
        {
            get
            {
                if(_tag != Tag.readyForGameStart)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"readyForGameStart\" when a value of type " + _tag +" is stored.");
                }
                // This returns the stored CLAD.Void only while readyForGameStart is the tag. A
                // message tagged startGame throws here even though the payload type is the same.
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.readyForGameStart : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void startGame
        {
            get
            {
                if(_tag != Tag.startGame)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"startGame\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                // For example, assigning startGame and then stopGame leaves only stopGame, because
                // both write the same tag field.
                _tag = value != null ? Tag.startGame : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void stopGame
        {
            get
            {
                if(_tag != Tag.stopGame)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"stopGame\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.stopGame : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void rematch
        {
            get
            {
                if(_tag != Tag.rematch)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"rematch\" when a value of type " + _tag +" is stored.");
                }
                // Like the other CLAD.Void members, this getter works as a check that rematch is
                // the current tag rather than as a way to obtain data.
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.rematch : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void resetGame
        {
            get
            {
                if(_tag != Tag.resetGame)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"resetGame\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                // Assigning null here after any other member was set leaves the message INVALID,
                // not tagged resetGame.
                _tag = value != null ? Tag.resetGame : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// Unlike the CLAD.Void members around it, this member carries a typed SkipScanRequest
        /// payload.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SkipScanRequest skipScanRequest
        {
            get 
            {
                if(_tag != Tag.skipScanRequest)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"skipScanRequest\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SkipScanRequest)_state;
            }
            set 
            {
                _tag = value != null ? Tag.skipScanRequest : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// invalidatePreviousTrack and requestScenarioList are consecutive CLAD.Void members,
        /// distinguished only by their tags.
        /// </summary>
        public CLAD.Void invalidatePreviousTrack
        {
            get
            {
                if(_tag != Tag.invalidatePreviousTrack)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"invalidatePreviousTrack\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.invalidatePreviousTrack : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void requestScenarioList
        {
            get
            {
                if(_tag != Tag.requestScenarioList)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"requestScenarioList\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.requestScenarioList : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// loadScenario, saveScenario and deleteScenario each carry their own payload type. Reading
        /// one scenario member after assigning another throws with the assigned tag named.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.LoadScenario loadScenario
        {
            get 
            {
                if(_tag != Tag.loadScenario)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"loadScenario\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.LoadScenario)_state;
            }
            set 
            {
                _tag = value != null ? Tag.loadScenario : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.SaveScenario saveScenario
        {
            get 
            {
                if(_tag != Tag.saveScenario)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"saveScenario\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SaveScenario)_state;
            }
            set 
            {
                // A non-null SaveScenario replaces an earlier loadScenario or deleteScenario
                // payload, because the message keeps one command.
                _tag = value != null ? Tag.saveScenario : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.DeleteScenario deleteScenario
        {
            get 
            {
                if(_tag != Tag.deleteScenario)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"deleteScenario\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.DeleteScenario)_state;
            }
            set 
            {
                _tag = value != null ? Tag.deleteScenario : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This member carries a typed StartPlaybackGame payload, unlike startGame, which is
        /// CLAD.Void. The two are separate tags and cannot be read through each other.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.StartPlaybackGame startPlaybackGame
        {
            get 
            {
                if(_tag != Tag.startPlaybackGame)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"startPlaybackGame\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.StartPlaybackGame)_state;
            }
            set 
            {
                _tag = value != null ? Tag.startPlaybackGame : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// startScanningForGuests and stopScanningForGuests are a CLAD.Void pair. Assigning one
        /// after the other leaves only the later tag.
        /// </summary>
        public CLAD.Void startScanningForGuests
        {
            get
            {
                if(_tag != Tag.startScanningForGuests)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"startScanningForGuests\" when a value of type " + _tag +" is stored.");
                }
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.startScanningForGuests : Tag.INVALID;
                _state = value;
            }
        }
        
        public CLAD.Void stopScanningForGuests
        {
            get
            {
                if(_tag != Tag.stopScanningForGuests)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"stopScanningForGuests\" when a value of type " + _tag +" is stored.");
                }
                // This returns the stored CLAD.Void only while stopScanningForGuests is current. A
                // message tagged startScanningForGuests throws here.
                return (CLAD.Void)_state;
            }
            set
            {
                _tag = value != null ? Tag.stopScanningForGuests : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The payload type PlayerConnectRequest comes from the PlayerService namespace rather than
        /// directly from ExternalInterface.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectRequest requestConnectToPlayer
        {
            get 
            {
                if(_tag != Tag.requestConnectToPlayer)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"requestConnectToPlayer\" when a value of type " + _tag +" is stored.");
                }
                // The cast target comes from the PlayerService namespace, the same namespace that
                // supplies the PlayerId used by requestDistconnectFromPlayer.
                return (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectRequest)_state;
            }
            set 
            {
                _tag = value != null ? Tag.requestConnectToPlayer : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// The payload is a bare PlayerId. The tag spelling is used in the exception text and must
        /// match the Tag member, so renaming it requires changing both together.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId requestDistconnectFromPlayer
        {
            get 
            {
                if(_tag != Tag.requestDistconnectFromPlayer)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"requestDistconnectFromPlayer\" when a value of type " + _tag +" is stored.");
                }
                // Connecting takes a full PlayerConnectRequest while disconnecting takes only a
                // PlayerId, so the two commands are built from different payloads.
                return (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId)_state;
            }
            set 
            {
                _tag = value != null ? Tag.requestDistconnectFromPlayer : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// checkName, createAccount, updateAccount and setDateOfBirth each carry their own typed
        /// payload and share the single slot with every other member.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.CheckName checkName
        {
            get 
            {
                if(_tag != Tag.checkName)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"checkName\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.CheckName)_state;
            }
            set 
            {
                _tag = value != null ? Tag.checkName : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.CreateAccount createAccount
        {
            get 
            {
                if(_tag != Tag.createAccount)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"createAccount\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.CreateAccount)_state;
            }
            set 
            {
                // A non-null CreateAccount sets this tag. An earlier checkName payload is dropped,
                // so a name check and an account creation cannot travel in one message.
                _tag = value != null ? Tag.createAccount : Tag.INVALID;
                _state = value;
            }
        }
        
        public Cyvavio.DriveEngine.ExternalInterface.UpdateAccount updateAccount
        {
            get 
            {
                if(_tag != Tag.updateAccount)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"updateAccount\" when a value of type " + _tag +" is stored.");
                }
                // The UpdateAccount object is returned as it was assigned, and only while
                // updateAccount is the current tag.
                return (Cyvavio.DriveEngine.ExternalInterface.UpdateAccount)_state;
            }
            set 
            {
                _tag = value != null ? Tag.updateAccount : Tag.INVALID;
                _state = value;
            }
        }
        
        /// <summary>
        /// This is the last member in this part of the class. Adding a member after it means giving
        /// it a matching Tag entry, because both the setter and the getter refer to Tag by name.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.SetDateOfBirth setDateOfBirth
        {
            get 
            {
                if(_tag != Tag.setDateOfBirth)
                {
                    throw new System.InvalidOperationException("Cannot access union member \"setDateOfBirth\" when a value of type " + _tag +" is stored.");
                }
                return (Cyvavio.DriveEngine.ExternalInterface.SetDateOfBirth)_state;
            }
            set 
            {
                // The last member has value 62. Any new tag added after it takes 63 unless it is
                // given an explicit value.
                _tag = value != null ? Tag.setDateOfBirth : Tag.INVALID;
                _state = value;
            }
        }
        
    } // End of class ToEngineMessage
    
} // End of namespace Cyvavio.DriveEngine.ExternalInterface
