/*
 * Keeps one player's drive-session state and is the two-way link between the player's controls and
 * ApplicationServices.GameService. Send methods filter stick, throttle and bay input and forward
 * it to the game service, keyed by Player.GamePlayerId. Handle methods take incoming service
 * messages, copy their fields into the properties and data objects, and then call a Receive method
 * that runs the matching event's listeners. State is shared between the two directions: Throttle
 * is the baseline for both throttle senders and the throttle handler, the bays are changed by both
 * local switches and service messages, and ScoreData's subclass, chosen by GameTypeUpdated from
 * the lobby's game definition, decides which score handler can run. Construct with a player: Init
 * builds the data objects, then Player is set, then GameTypeUpdated reads Player. Until that has
 * happened, Player and ScoreData are null.
 */
namespace Cyvavio.DriveEngine
{
    using System;
    using System.Collections.Generic;
    using CLAD;

    /// <summary>
    /// Every property here has a private setter, so only Init, the constructors, and the Send and
    /// Handle methods of this class assign them. Listeners normally read them from inside an event
    /// callback, after the Handle method has written the new values.
    /// </summary>
    public class Gamepad
    {
        public enum ThrottleState : byte
        {
            Disabled = 0,
            Enabled = 1,
        }

        /// <summary>
        /// This matches the steering dead zone of 0.3, so a power turn is exactly a stick leaving
        /// the dead zone while the direction is Stop.
        /// </summary>
        private const float kPowerTurnAngle = 0.3f;
        /// <summary>
        /// SendSpeedChange and SendThrottle both use this 0.05 change threshold against the shared
        /// Throttle value.
        /// </summary>
        private const float kMinThrottleChange = 0.05f;

        // Anything specialized to a game session can go in this constructor
        public Gamepad()
        {
            // With this constructor Player is never assigned, because only the other constructor
            // writes it. Any Send method, the delocalized and battery self checks, and the score
            // team checks then reach a null Player. ScoreData also stays null because
            // GameTypeUpdated is not called.
            Init();
        }

        /// <summary>
        /// Init runs first so every data object exists. Player is set next, because GameTypeUpdated
        /// reads Player.GamePlayerId.
        /// </summary>
        public Gamepad(GamePlayerData player)
        {
            Init();
            // player is stored without a null check. A null player would make the GameTypeUpdated
            // call below throw on its last line, after ScoreData has already been created.
            Player = player;

            // different game mode setup
            GameTypeUpdated();
            
        }

        /// <summary>
        /// Created once in Init and never replaced. HandleEnergyUpdated and
        /// HandleEnergySlicesValuesUpdated write into this same object, so a reference taken by a
        /// listener keeps showing the current values.
        /// </summary>
        public Energy Energy { get; private set; }

        /// <summary>
        /// Starts as false. HandleGamepadUpdated is the only writer.
        /// </summary>
        public bool IsControllerDisabled { get; private set; }

        /// <summary>
        /// Built in Init with bay type 1. GetBay compares incoming types against this bay's
        /// mBayType, so only an exact match reaches it.
        /// </summary>
        public GamepadBay AttackBay { get; private set; }
        /// <summary>
        /// Built with bay type 2, but GetBay never compares against that value. This bay is the
        /// fallback for any type that does not match AttackBay.
        /// </summary>
        public GamepadBay SupportBay { get; private set; }

        /// <summary>
        /// Filled by HandleVehicleDisabled just before OnDisabledEvent fires. The event has no
        /// arguments, so listeners read the attacker, item and duration from here.
        /// </summary>
        public DisabledData Disabled { get; private set; }     
        
        /// <summary>
        /// Filled by HandleUnderPowerEffect before OnPowerZoneEvent fires. Listeners read
        /// opponentId, itemId and isUnderEffect from here.
        /// </summary>
        public PowerZoneData PowerZone { get; private set; }     

        /// <summary>
        /// Supplies the id for every outgoing service call. The delocalized and battery handlers
        /// use it to tell this player's messages from others', and the score handlers use its team
        /// for their team check.
        /// </summary>
        public GamePlayerData Player { get; private set; }

        /// <summary>
        /// Holds SendSteering's filter baseline (mSteering) and the last direction sent
        /// (mSteeringDirection). SendLaneChange does not touch it.
        /// </summary>
        public Steering Steering { get; private set; }
        /// <summary>
        /// Starts at 0. For example, a first SendSpeedChange(0.03f, false) differs by only 0.03 and
        /// the pressed state has not flipped, so it is dropped. A first call with 0.06 is sent.
        /// </summary>
        public float Throttle { get; private set; }
        /// <summary>
        /// Written only by SendSpeedChange, and only on calls that get past its filter.
        /// SendThrottle and HandleThrottleUpdated leave it alone.
        /// </summary>
        public bool ThrottlePressed {get; private set; }

        /// <summary>
        /// False until a ThrottleEnabled message arrives. The Send methods here do not read it.
        /// </summary>
        public bool ThrottleEnabled { get; private set; }
        
        /// <summary>
        /// Changed only by delocalized messages about this player. Messages about other players
        /// still raise OnDelocalizedEvent but leave this value alone.
        /// </summary>
        public bool IsDelocalized { get; private set; }

        /// <summary>
        /// Changed only by battery messages that carry this player's id.
        /// </summary>
        public bool IsBatteryLow { get; private set; }

        /// <summary>
        /// Holds the fields of the latest pause message. Resume messages do not clear it.
        /// </summary>
        public PauseData PauseData { get; private set; }

        /// <summary>
        /// Holds the latest curve. The coordinate arrays are the message's own array objects,
        /// assigned by reference.
        /// </summary>
        public SpeedCurveData SpeedCurveData { get; private set; }

        /// <summary>
        /// Null until GameTypeUpdated runs. Its runtime type decides which of the battle, tag and
        /// time-trial handlers can cast it.
        /// </summary>
        public ScoreData ScoreData { get; private set; }
        /// <summary>
        /// Written by both HandleRankUpdated and HandleGoalCompleted, so it holds whichever of the
        /// two arrived last.
        /// </summary>
        public uint Rank { get; private set; }
        /// <summary>
        /// Written only by HandleRankUpdated. A goal-completed message leaves it unchanged.
        /// </summary>
        public uint TeamRank { get; private set; }

        /// <summary>
        /// Written unconditionally by HandleTeamScoreUpdated, and by the four score-message
        /// handlers only when the message's team is this player's team. The byte team scores are
        /// widened to float.
        /// </summary>
        public float TeamScore { get; private set; }

        /// <summary>
        /// This class only ever resets it to false, on each delocalized message about this player.
        /// A listener reading it during OnDelocalizedEvent for this player therefore sees false.
        /// </summary>
        public bool HasPlayedDelocalizedSound { get; private set; }

        /// <summary>
        /// Reset to false on each battery message for this player, before OnLowBatteryEvent fires.
        /// </summary>
        public bool HasPlayedLowBatterySound { get; private set; }

        /// <summary>
        /// Holds the enum's default value until HandleGameEndStateUpdated stores the first end
        /// state.
        /// </summary>
        public Cyvavio.DriveEngine.ExternalInterface.GameEndState GameEndState { get; private set; }

        /// <summary>
        /// Updated in place by HandleCountdownRequested before the countdown-requested event fires.
        /// </summary>
        public CountdownData CountdownData { get; private set; }

        /// <summary>
        /// Copied from isIncreasing on each meter message.
        /// </summary>
        public bool RageMeterIncreasingMode { get; private set; }

        /// <summary>
        /// Copied from rateOfChange on each meter message.
        /// </summary>
        public float RageModeMeterRateOfChange { get; private set; }

        /// <summary>
        /// Copied from hasItemBeenStarted on each item-control message.
        /// </summary>
        public bool RageModeItemHasBeenStartedOrStopped { get; private set; }

        /// <summary>
        /// Filled from the item-control message's rateOfChangeForMeterDecrease field, stored as
        /// given.
        /// </summary>
        public float RageModeItemUseDuration { get; private set; }

        /// <summary>
        /// Has two writers: the meter message and the item-control message.
        /// </summary>
        public float RageModeBSMeterValue { get; private set; }

        /// <summary>
        /// Holds the count exactly as the last kill-count message gave it.
        /// </summary>
        public uint RageModeBSKillCount { get; private set; }

        /// <summary>
        /// Written only when an OnPlayerTakeover listener exists at the moment a takeover arrives.
        /// </summary>
        public TakeoverData TakeoverData { get; private set; }

        #region Events

        /// <summary>
        /// Each event accessor swaps its delegate field without a lock. It reads the current
        /// delegate, builds the combined one, and uses CompareExchange to store it only if the
        /// field still holds what was read. If another thread changed the field in between, the
        /// loop retries with the newer value, so concurrent subscriptions are not lost.
        /// </summary>
        public event System.Action OnEnergyUpdateEvent
        {
            add
            {
                System.Action handler = this.mOnEnergyUpdate;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    // Delegate.Combine with a null first argument returns value itself, so the
                    // first subscriber becomes the whole field. Subscribing the same handler twice
                    // adds it twice, so it runs twice and needs two removals.
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    // CompareExchange returns what the field held. If that differs from handler2,
                    // another thread got in first and the loop rebuilds from the returned
                    // delegate.
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnEnergyUpdate, value2, handler2);
                }
                while (handler != handler2);
            }

            // Delegate.Remove takes out the last occurrence of value's invocation list. Where a
            // handler was added twice, one removal leaves the earlier copy in place.
            remove
            {
                System.Action handler = this.mOnEnergyUpdate;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    // Removing a handler that is not subscribed leaves the delegate unchanged.
                    // Removing the last handler leaves the field null, which the Receive methods
                    // check for.
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnEnergyUpdate, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        /// <summary>
        /// This attribute hides the raw delegate field from debugger variable windows. Inspect
        /// subscribers through the field in code instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnEnergyUpdate;

        /// <summary>
        /// Raised through ReceiveDisabledEvent at the end of HandleVehicleDisabled, once Disabled
        /// holds the new attacker, item and duration.
        /// </summary>
        public event System.Action OnDisabledEvent
        {
            add
            {
                System.Action handler = this.mOnDisabledEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    // Subscribing null changes nothing: Combine returns the existing delegate,
                    // CompareExchange stores the same value back, and the loop ends on its first
                    // pass.
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnDisabledEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnDisabledEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    // Removing from an empty event is harmless: Remove(null, value) returns null,
                    // and the field stays null.
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnDisabledEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnDisabledEvent;

        /// <summary>
        /// Raised at the end of HandleUnderPowerEffect, after PowerZone has been overwritten. Both
        /// entering and leaving the effect use this one event, so listeners check
        /// PowerZone.isUnderEffect.
        /// </summary>
        public event System.Action OnPowerZoneEvent
        {
            add
            {
                System.Action handler = this.mOnPowerZoneEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnPowerZoneEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnPowerZoneEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnPowerZoneEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnPowerZoneEvent;

        /// <summary>
        /// Raised once per item-list message, after both bays have been reset with their new item
        /// lists.
        /// </summary>
        public event System.Action OnItemListEvent
        {
            add
            {
                System.Action handler = this.mOnItemListEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnItemListEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnItemListEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnItemListEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnItemListEvent;

        /// <summary>
        /// The bay argument is the object that changed. Service item updates and local left or
        /// right switches in SendBayAction both raise it, so listeners cannot tell from the event
        /// which side made the change.
        /// </summary>
        public event System.Action<GamepadBay> OnItemUpdateEvent
        {
            add
            {
                System.Action<GamepadBay> handler = this.mOnItemUpdate;
                System.Action<GamepadBay> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<GamepadBay> value2 = (System.Action<GamepadBay>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnItemUpdate, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<GamepadBay> handler = this.mOnItemUpdate;
                System.Action<GamepadBay> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<GamepadBay> value2 = (System.Action<GamepadBay>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnItemUpdate, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<GamepadBay> mOnItemUpdate;

        /// <summary>
        /// Raised only by service switch messages whose index is in range. Local switches made by
        /// SendBayAction raise OnItemUpdateEvent instead.
        /// </summary>
        public event System.Action OnItemSwitchEvent
        {
            add
            {
                System.Action handler = this.mOnItemSwitchEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnItemSwitchEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnItemSwitchEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnItemSwitchEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnItemSwitchEvent;


        /// <summary>
        /// Carries no bay argument. A listener that needs to know which bay changed must read the
        /// states of both AttackBay and SupportBay.
        /// </summary>
        public event System.Action OnBayUpdateEvent
        {
            add
            {
                System.Action handler = this.mOnBayUpdate;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnBayUpdate, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnBayUpdate;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnBayUpdate, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnBayUpdate;

        /// <summary>
        /// Raised after IsControllerDisabled has been updated from a gamepad message.
        /// </summary>
        public event System.Action OnGamePadUpdateEvent
        {
            add
            {
                System.Action handler = this.mOnGamePadUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGamePadUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnGamePadUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGamePadUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnGamePadUpdateEvent;

        /// <summary>
        /// Raised after ThrottleEnabled is stored. It fires for every message, even one that
        /// repeats the current value.
        /// </summary>
        public event System.Action OnThrottleEnabledEvent
        {
            add
            {
                System.Action handler = this.mOnThrottleEnabledEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnThrottleEnabledEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnThrottleEnabledEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnThrottleEnabledEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnThrottleEnabledEvent;


        /// <summary>
        /// Raised only when the service sends a throttle value. Local SendSpeedChange and
        /// SendThrottle calls change Throttle without raising it.
        /// </summary>
        public event System.Action OnThrottleUpdateEvent
        {
            add
            {
                System.Action handler = this.mOnThrottleUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnThrottleUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnThrottleUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnThrottleUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnThrottleUpdateEvent;

        /// <summary>
        /// Its float argument is the only place the UI throttle value goes. No property keeps it.
        /// </summary>
        public event System.Action<float> OnSetUIThrottleEvent
        {
            add
            {
                System.Action<float> handler = this.mOnSetUIThrottleEvent;
                System.Action<float> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<float> value2 = (System.Action<float>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnSetUIThrottleEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<float> handler = this.mOnSetUIThrottleEvent;
                System.Action<float> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<float> value2 = (System.Action<float>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnSetUIThrottleEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<float> mOnSetUIThrottleEvent;

        /// <summary>
        /// Raised for delocalized messages about any player but carries no player id. A listener
        /// can compare IsDelocalized before and after, but cannot learn whose vehicle was reported.
        /// </summary>
        public event System.Action OnDelocalizedEvent 
        {
            add
            {
                System.Action handler = this.mOnDelocalizedEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnDelocalizedEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnDelocalizedEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnDelocalizedEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnDelocalizedEvent;

	
        /// <summary>
        /// Arguments are the reporting player's id, then the low-battery flag.
        /// </summary>
        public event System.Action<byte, bool> OnLowBatteryEvent
        {
            add
            {
                System.Action<byte, bool> handler = this.mOnLowBatteryEvent;
                System.Action<byte, bool> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte, bool> value2 = (System.Action<byte, bool>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnLowBatteryEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<byte, bool> handler = this.mOnLowBatteryEvent;
                System.Action<byte, bool> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte, bool> value2 = (System.Action<byte, bool>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnLowBatteryEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<byte, bool> mOnLowBatteryEvent;

        /// <summary>
        /// Raised after the increasing flag, rate and meter value are stored from a meter message.
        /// </summary>
        public event System.Action OnRageModeMeterUpdate
        {
            add
            {
                System.Action handler = this.mOnRageModeMeterUpdateCallback;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRageModeMeterUpdateCallback, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnRageModeMeterUpdateCallback;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRageModeMeterUpdateCallback, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnRageModeMeterUpdateCallback;
	
        /// <summary>
        /// Raised after RageModeBSKillCount has been replaced.
        /// </summary>
        public event System.Action OnRageModeKillCountUpdate
        {
            add
            {
                System.Action handler = this.mOnRageModeKillCountUpdateCallback;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRageModeKillCountUpdateCallback, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnRageModeKillCountUpdateCallback;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRageModeKillCountUpdateCallback, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnRageModeKillCountUpdateCallback;

        /// <summary>
        /// Raised after the item-control flag, duration and shared meter value have been stored.
        /// </summary>
        public event System.Action OnRageModeItemControlUpdate
        {
            add
            {
                System.Action handler = this.mOnRageModeItemControlUpdateCallback;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRageModeItemControlUpdateCallback, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnRageModeItemControlUpdateCallback;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRageModeItemControlUpdateCallback, value2, handler2);
                }
                while (handler != handler2);
            }
        }

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnRageModeItemControlUpdateCallback;

        /// <summary>
        /// Raised only by HandleRankUpdated. A goal-completed message also changes Rank but raises
        /// OnGoalReachedUpdateEvent instead.
        /// </summary>
        public event System.Action OnRankUpdateEvent
        {
            add
            {
                System.Action handler = this.mOnRankUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRankUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnRankUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRankUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnRankUpdateEvent;

	/// <summary>
	/// Raised by HandleGoalCompleted after Rank holds the final rank.
	/// </summary>
	public event System.Action OnGoalReachedUpdateEvent
        {
            add
            {
                System.Action handler = this.mOnGoalReachedUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGoalReachedUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnGoalReachedUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGoalReachedUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnGoalReachedUpdateEvent;

        /// <summary>
        /// Shared by HandleTeamScoreUpdated and all four score-message handlers. Listeners read
        /// ScoreData and TeamScore to see what changed.
        /// </summary>
        public event System.Action OnScoreUpdateEvent
        {
            add
            {
                System.Action handler = this.mOnScoreUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnScoreUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnScoreUpdateEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnScoreUpdateEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnScoreUpdateEvent;

        /// <summary>
        /// Raised after PauseData holds the new pause message's values.
        /// </summary>
        public event System.Action OnGamePauseEvent
        {
            add
            {
                System.Action handler = this.mOnGamePauseEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGamePauseEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnGamePauseEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGamePauseEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnGamePauseEvent;

        /// <summary>
        /// Raised on resume. PauseData still holds the pause that came before it.
        /// </summary>
        public event System.Action OnGameResumeEvent
        {
            add
            {
                System.Action handler = this.mOnGameResumeEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGameResumeEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnGameResumeEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGameResumeEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnGameResumeEvent;

        /// <summary>
        /// Raised by HandleGameExited. Nothing is stored first.
        /// </summary>
        public event System.Action OnGameQuitEvent
        {
            add
            {
                System.Action handler = this.mOnGameQuitEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGameQuitEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnGameQuitEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGameQuitEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnGameQuitEvent;

	/// <summary>
	/// Raised by HandlePromptUserStartGameTriggered through ReceivePromptUserStartGameEvent, which
	/// also writes a debug log entry.
	/// </summary>
	public event System.Action OnUserPromptGameStartEvent
        {
            add
            {
                System.Action handler = this.mOnUserPromptGameStart;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnUserPromptGameStart, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnUserPromptGameStart;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnUserPromptGameStart, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnUserPromptGameStart;

        /// <summary>
        /// Raised by HandleGameCompleted. It is a different event from OnGameEndEvent, which comes
        /// from end-state messages.
        /// </summary>
        public event System.Action OnResultsEvent
        {
            add
            {
                System.Action handler = this.mOnResultsEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnResultsEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnResultsEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnResultsEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnResultsEvent;

        /// <summary>
        /// Raised only for end-state messages. A game-completed message raises OnResultsEvent and
        /// does not reach these listeners.
        /// </summary>
        public event System.Action OnGameEndEvent
        {
            add
            {
                System.Action handler = this.mOnGameEndEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGameEndEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnGameEndEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnGameEndEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnGameEndEvent;

        /// <summary>
        /// Raised for every rumble message. It has no player argument, so listeners cannot tell
        /// whose rumble it was.
        /// </summary>
        public event System.Action OnRumbleEvent
        {
            add
            {
                System.Action handler = this.mOnRumbleEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRumbleEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnRumbleEvent;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnRumbleEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnRumbleEvent;
	
	/// <summary>
	/// The ulong argument is the vehicle id taken from the on-track message.
	/// </summary>
	public event System.Action<ulong> OnVehicleOnTrackEvent
        {
            add
            {
                System.Action<ulong> handler = this.mOnVehicleOnTrackEvent;
                System.Action<ulong> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<ulong> value2 = (System.Action<ulong>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnVehicleOnTrackEvent, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<ulong> handler = this.mOnVehicleOnTrackEvent;
                System.Action<ulong> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<ulong> value2 = (System.Action<ulong>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnVehicleOnTrackEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<ulong> mOnVehicleOnTrackEvent;

	/// <summary>
	/// This public name is backed by mOnTutorialPhaseStart, so ReceiveTutorialPhaseStartEvent and
	/// HandleTutorialPhaseStart raise OnCutsceneBeginEvent.
	/// </summary>
	public event System.Action<BaseStation.CutsceneEvent> OnCutsceneBeginEvent
        {
            add
            {
                System.Action<BaseStation.CutsceneEvent> handler = this.mOnTutorialPhaseStart;
                System.Action<BaseStation.CutsceneEvent> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<BaseStation.CutsceneEvent> value2 = (System.Action<BaseStation.CutsceneEvent>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTutorialPhaseStart, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<BaseStation.CutsceneEvent> handler = this.mOnTutorialPhaseStart;
                System.Action<BaseStation.CutsceneEvent> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<BaseStation.CutsceneEvent> value2 = (System.Action<BaseStation.CutsceneEvent>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTutorialPhaseStart, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        /// <summary>
        /// Code inside this class uses this field name, while subscribers use the cutscene-named
        /// event.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<BaseStation.CutsceneEvent> mOnTutorialPhaseStart;

        /// <summary>
        /// This public name is backed by mOnTutorialPhaseEnd, so ReceiveTutorialPhaseEndEvent and
        /// HandleTutorialPhaseEnd raise OnCutsceneEndEvent.
        /// </summary>
        public event System.Action<BaseStation.CutsceneEvent> OnCutsceneEndEvent
        {
            add
            {
                System.Action<BaseStation.CutsceneEvent> handler = this.mOnTutorialPhaseEnd;
                System.Action<BaseStation.CutsceneEvent> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<BaseStation.CutsceneEvent> value2 = (System.Action<BaseStation.CutsceneEvent>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTutorialPhaseEnd, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<BaseStation.CutsceneEvent> handler = this.mOnTutorialPhaseEnd;
                System.Action<BaseStation.CutsceneEvent> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<BaseStation.CutsceneEvent> value2 = (System.Action<BaseStation.CutsceneEvent>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTutorialPhaseEnd, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<BaseStation.CutsceneEvent> mOnTutorialPhaseEnd;

	/// <summary>
	/// The bool argument is the message's shouldTransition value, passed through unchanged.
	/// </summary>
	public event System.Action<bool> OnCrashCoursePhaseSuccessEvent
        {
            add
            {
                System.Action<bool> handler = this.mOnCrashCoursePhaseSuccess;
                System.Action<bool> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<bool> value2 = (System.Action<bool>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnCrashCoursePhaseSuccess, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<bool> handler = this.mOnCrashCoursePhaseSuccess;
                System.Action<bool> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<bool> value2 = (System.Action<bool>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnCrashCoursePhaseSuccess, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<bool> mOnCrashCoursePhaseSuccess;

	/// <summary>
	/// Raised by HandleCrashCourseReminder with no stored state.
	/// </summary>
	public event System.Action OnCrashCourseReminderEvent
        {
            add
            {
                System.Action handler = this.mOnCrashCourseReminder;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnCrashCourseReminder, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnCrashCourseReminder;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnCrashCourseReminder, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnCrashCourseReminder;

        /// <summary>
        /// Raised by HandleVehicleLineupComplete. Its message has no data.
        /// </summary>
        public event System.Action OnVehiclesCompletedLineUpEvent
        {
            add
            {
                System.Action handler = this.mOnVehiclesCompletedLineUp;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnVehiclesCompletedLineUp, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnVehiclesCompletedLineUp;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnVehiclesCompletedLineUp, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnVehiclesCompletedLineUp;
        
         /// <summary>
         /// Raised by HandleProceedToGameCountdown. Note that the handler name and the event name
         /// differ.
         /// </summary>
         public event System.Action OnNativeGamepadNavigateToGameCountdownEvent
        {
            add
            {
                System.Action handler = this.mOnNativeGamepadNavigateToGameCountdown;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnNativeGamepadNavigateToGameCountdown, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnNativeGamepadNavigateToGameCountdown;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnNativeGamepadNavigateToGameCountdown, value2, handler2);
                }
                while (handler != handler2);
            }

        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnNativeGamepadNavigateToGameCountdown;
	
	/// <summary>
	/// The byte argument is the requesting player's id. CountdownData has already processed the
	/// request when it fires.
	/// </summary>
	public event System.Action<byte> OnCountdownRequested
        {
            add
            {
                System.Action<byte> handler = this.mOnCountdownRequestedCallback;
                System.Action<byte> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte> value2 = (System.Action<byte>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnCountdownRequestedCallback, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<byte> handler = this.mOnCountdownRequestedCallback;
                System.Action<byte> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte> value2 = (System.Action<byte>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnCountdownRequestedCallback, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<byte> mOnCountdownRequestedCallback;

        /// <summary>
        /// Listeners receive the very array the message supplied. Any change a listener makes to it
        /// is seen by later listeners.
        /// </summary>
        public event System.Action<byte[]> OnPlayersReadyForCountdownEvent
        {
            add
            {
                System.Action<byte[]> handler = this.mOnPlayersReadyForCountdown;
                System.Action<byte[]> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte[]> value2 = (System.Action<byte[]>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnPlayersReadyForCountdown, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<byte[]> handler = this.mOnPlayersReadyForCountdown;
                System.Action<byte[]> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte[]> value2 = (System.Action<byte[]>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnPlayersReadyForCountdown, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<byte[]> mOnPlayersReadyForCountdown;

        /// <summary>
        /// Raised by HandleStartCountdownSequence with no stored state.
        /// </summary>
        public event System.Action OnStartCountdownSequenceEvent
        {
            add
            {
                System.Action handler = this.mOnStartCountdownSequence;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnStartCountdownSequence, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnStartCountdownSequence;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnStartCountdownSequence, value2, handler2);
                }
                while (handler != handler2);
            }

        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnStartCountdownSequence;

	
	
        /// <summary>
        /// The byte argument is the id of the next player to run, and it is stored nowhere else.
        /// </summary>
        public event System.Action<byte> OnTimeTrialIntermission
        {
            add
            {
                System.Action<byte> handler = this.mOnTimeTrialIntermission;
                System.Action<byte> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte> value2 = (System.Action<byte>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTimeTrialIntermission, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<byte> handler = this.mOnTimeTrialIntermission;
                System.Action<byte> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte> value2 = (System.Action<byte>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTimeTrialIntermission, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<byte> mOnTimeTrialIntermission;


        /// <summary>
        /// Arguments are the seconds left and the sudden-death flag. HandleTimeLeftUpdated invokes
        /// this directly, with no Receive method in between.
        /// </summary>
        public event System.Action<int, bool> OnTimeLeftUpdated 
        {
            add
            {
                System.Action<int, bool> handler = this.mOnTimeLeftUpdateCallback;
                System.Action<int, bool> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<int, bool> value2 = (System.Action<int, bool>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTimeLeftUpdateCallback, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<int, bool> handler = this.mOnTimeLeftUpdateCallback;
                System.Action<int, bool> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<int, bool> value2 = (System.Action<int, bool>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTimeLeftUpdateCallback, value2, handler2);
                }
                while (handler != handler2);        
            }
        }
        /// <summary>
        /// HandleTimeLeftUpdated reads this field directly.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<int, bool> mOnTimeLeftUpdateCallback;

        /// <summary>
        /// Listeners receive playerId, the new vehicle model id and the slowdown duration in that
        /// order, the same values written to TakeoverData just before.
        /// </summary>
        public event System.Action<byte, byte, float> OnPlayerTakeover
        {
            add
            {
                System.Action<byte, byte, float> handler = this.mTakeoverCallback;
                System.Action<byte, byte, float> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte, byte, float> value2 = (System.Action<byte, byte, float>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mTakeoverCallback, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action<byte, byte, float> handler = this.mTakeoverCallback;
                System.Action<byte, byte, float> handler2;
                do
                {
                    handler2 = handler;
                    System.Action<byte, byte, float> value2 = (System.Action<byte, byte, float>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mTakeoverCallback, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        /// <summary>
        /// HandlePlayerTakeover tests this field to decide whether to record the takeover at all.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action<byte, byte, float> mTakeoverCallback;

        /// <summary>
        /// Raised directly by HandleTakeoverSlowdownDone, which has no Receive method.
        /// </summary>
        public event System.Action OnTakeoverSlowdownDone
        {
            add
            {
                System.Action handler = this.mOnTakeoverSlowdownDone;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTakeoverSlowdownDone, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnTakeoverSlowdownDone;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnTakeoverSlowdownDone, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnTakeoverSlowdownDone;

	/// <summary>
	/// Raised after all four SpeedCurveData fields are set.
	/// </summary>
	public event System.Action OnSpeedCurveGenerated
        {
            add
            {
                System.Action handler = this.mOnSpeedCurveGenerated;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnSpeedCurveGenerated, value2, handler2);
                }
                while (handler != handler2);
            }

            remove
            {
                System.Action handler = this.mOnSpeedCurveGenerated;
                System.Action handler2;
                do
                {
                    handler2 = handler;
                    System.Action value2 = (System.Action)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mOnSpeedCurveGenerated, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Action mOnSpeedCurveGenerated;

        #endregion


        /// <summary>
        /// This creates every per-session data object except ScoreData, which GameTypeUpdated picks
        /// by game type. Until then ScoreData is null.
        /// </summary>
        void Init()
        {
            // Each call builds fresh objects, so a listener that kept a reference to an older
            // Energy or bay would stop seeing updates. Only the constructors call Init, though, so
            // this happens once per Gamepad.
            Energy = new Energy();

            // Bay types 1 and 2 are the values GetBay and the service messages use to pick the
            // attack and support bays.
            AttackBay = new GamepadBay(1u);
            SupportBay = new GamepadBay(2u);

            Disabled = new DisabledData();

            PowerZone = new PowerZoneData();

            // A new Steering gives SendSteering its starting baseline and direction. Both change
            // only through SendSteering.
            Steering = new Steering();

            PauseData = new PauseData();
            
            SpeedCurveData = new SpeedCurveData();
            
            // Each Gamepad has its own CountdownData, so countdown state does not carry over
            // between instances.
            CountdownData = new CountdownData();

            // TakeoverData exists from the start. A listener reading it before any recorded
            // takeover sees only the defaults of a new TakeoverData.
            TakeoverData = new TakeoverData();
        }

        /// <summary>
        /// Reads the game definition from the lobby data at the time of the call. Lobby data set
        /// afterwards does not change the chosen ScoreData until this runs again.
        /// </summary>
        public void GameTypeUpdated()
        {
            // The ScoreData subclass chosen here decides which score handlers can run later. The
            // battle, tag and time-trial handlers each cast to their own subclass. Calling this
            // again replaces ScoreData, and any scores held in the old object are lost.
            switch (ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId)
            {
                // All of these battle-style definitions share BattleScoreData. Only
                // HandleBattleScoreUpdated casts to that type.
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.GameplayCalibration):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.RepairDerby):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.RageMode):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.Hunt):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.EvadeTheHunter):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.KingOfTheHill):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.HotPotato):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.KarWarsCapture):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.KarWarsDerby):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.AmazonDemo):
                    ScoreData = new BattleScoreData();
                    break;
                // These three definitions share TagScoreData, which is the type
                // HandleTagScoreUpdated casts to.
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.Sprint):
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.KarWarsRally):
                case (int)Cyvavio.DriveEngine.ExternalInterface.GameDefinition.CrisisResponse:
                    ScoreData = new TagScoreData();
                    break;
                // Only TimeTrial gets TimeTrialScoreData, which gives HandleTimeTrialScoreUpdated
                // its lap-time fields.
                case (int)(Cyvavio.DriveEngine.ExternalInterface.GameDefinition.TimeTrial):
                    ScoreData = new TimeTrialScoreData();
                    break;
                // Game definitions not listed get the base ScoreData. Only HandleRaceScoreUpdated
                // accepts that without a cast.
                default:
                    ScoreData = new ScoreData();
                    break;
            }

            // Player must already be set. Only the constructor that takes a player calls this, and
            // it does so after assigning Player.
            ScoreData.playerId = Player.GamePlayerId;
        }

        /// <summary>
        /// Only the attack bay's own type is matched. Any other value, including an unknown one,
        /// selects SupportBay.
        /// </summary>
        public GamepadBay GetBay(uint bayType)
        {
            // The test uses the bay's own field rather than the constant 1, so it follows whatever
            // type AttackBay was built with. For example, 1 gives AttackBay, and 2, 0 or 7 give
            // SupportBay.
            if (bayType == AttackBay.mBayType)
            {
                return AttackBay;
            }
            return SupportBay;
        }

        /// <summary>
        /// Only the direction (Left, Right or Stop) reaches the game service. The magnitude is
        /// clamped, filtered and logged, but never sent. Inputs outside -1..1 are clamped first:
        /// 1.4 becomes 1 and -2 becomes -1.
        /// </summary>
        public void SendSteering(float steering)
        {
            // Make sure steering scalar is between -1 and 1
            steering = System.Math.Max(-1f, System.Math.Min(steering, 1f));
            // The absolute value is taken after clamping, so it is always in 0..1 for the
            // dead-zone and power-turn checks.
            float steeringAbs = System.Math.Abs(steering);

            // HACK: don't spam send the same steering if its close enough
            const float kMinStickChange = 0.15f;
            // A new value within 0.15 of the last sent value is normally dropped, so stick jitter
            // does not flood the game service. For example, with 0.40 last sent, a new 0.50
            // (difference 0.10) is dropped and 0.56 (difference 0.16) goes through. The comparison
            // is against Steering.mSteering, which changes only when a value gets past this
            // filter. Slow drift therefore builds up until it reaches 0.15 from the last value
            // that was accepted.
            if (System.Math.Abs(Steering.mSteering - steering) < kMinStickChange)
            {
                // This exception lets a small movement through when the stick has just left the
                // dead zone while the car is stopped. For example, the last value was 0.20 (Stop)
                // and the new value is 0.32. The difference is only 0.12, but 0.32 is above 0.3
                // and the direction is Stop, so Right is sent. Without it, the car would stay
                // stopped until the stick moved a further 0.15.
                bool powerTurn = (steeringAbs > kPowerTurnAngle) && (Steering.mSteeringDirection == BaseStation.SteeringDirection.Stop);
                // When the change is small and not a power turn, nothing is stored or sent. The
                // baseline stays where it was, so small steps add up until one passes 0.15.
                if (!powerTurn)
                {
                    return;
                }
            }

            // The new baseline is stored before the dead-zone check. A value that only brings the
            // stick back inside the dead zone still moves the baseline, even though it sends
            // nothing when the direction is already Stop.
            Steering.mSteering = steering;

            // A stick at exactly 0.3 counts as outside the dead zone here, because the test is
            // strict. It also fails the strict power-turn test, so from Stop it is sent only if it
            // differs from the baseline by at least 0.15.
            const float kDeadZone = 0.3f;
            // steeringAbs is already in 0..1, so inputs in -0.3..0.3 (exclusive) land here
            // whatever their sign.
            if (steeringAbs < kDeadZone)
            {
                // Stop is sent only when the direction changes to it, so a stick held inside the
                // dead zone does not keep resending Stop.
                if (Steering.mSteeringDirection != BaseStation.SteeringDirection.Stop)
                {
                    DAS.Debug("GamepadData.Sender", "playerId " + Player.GamePlayerId + " Steering STOPPED abs " + steeringAbs);
                    // The new direction is stored before the service call. If the call throws, the
                    // local state already says Stop, and the next in-zone value will not try
                    // again.
                    Steering.mSteeringDirection = BaseStation.SteeringDirection.Stop;
                    ApplicationServices.GameService.SetDrivingSteering(Player.GamePlayerId, Steering.mSteeringDirection);
                }
            }
            else
            {
                // scale outside deadzone to fit within 0 to 1
                float adjusted =  (steeringAbs - kDeadZone) / (1f - kDeadZone);
                // Left or Right is resent on every accepted change, even when the direction is the
                // same as before. Only Stop is limited to transitions.
                if (steering > 0f)
                {
                    // adjusted maps 0.3..1 onto 0..1 but appears only in this log line. For
                    // example, abs 0.65 gives (0.65 - 0.3) / 0.7 = 0.5, and abs 1 gives 1.
                    // steering cannot be 0 in this branch, so its sign alone picks Right or Left.
                    DAS.Debug("GamepadData.Sender", "playerId " + Player.GamePlayerId + " Steering RIGHT abs " + steeringAbs + " adjusted " + adjusted);
                    // The direction is stored before sending, which the power-turn check relies
                    // on. Once it is Right or Left, later small changes are no longer let through
                    // as power turns.
                    Steering.mSteeringDirection = BaseStation.SteeringDirection.Right;
                    ApplicationServices.GameService.SetDrivingSteering(Player.GamePlayerId, Steering.mSteeringDirection);
                }
                else
                {
                    DAS.Debug("GamepadData.Sender", "playerId " + Player.GamePlayerId + " Steering LEFT abs " + steeringAbs + " adjusted " + adjusted);
                    // Negative values reach here. For example, -0.8 sends Left, and so does every
                    // later accepted value below -0.3.
                    Steering.mSteeringDirection = BaseStation.SteeringDirection.Left;
                    ApplicationServices.GameService.SetDrivingSteering(Player.GamePlayerId, Steering.mSteeringDirection);
                }
            }
        }

        /// <summary>
        /// Lane changes bypass Steering completely, so they affect neither SendSteering's baseline
        /// nor its stored direction.
        /// </summary>
        public void SendLaneChange(BaseStation.SteeringDirection direction)
        {
            // Lane changes are not filtered, so every call sends a message.
            DAS.Debug("GamepadData.SendLaneChange", "playerId " + Player.GamePlayerId + "Steering Direction " + direction);
            // direction is forwarded exactly as given. That includes Stop if a caller passes it.
            ApplicationServices.GameService.SetDrivingLaneChange(Player.GamePlayerId, direction);
        }

        /// <summary>
        /// speedScalar is neither clamped nor range-checked here. Only the 0.05 change filter and
        /// the pressed-state flip decide whether it is sent. For example, with Throttle 0.50 and
        /// pressed true, a call with 0.51 and false is still sent, because the pressed state
        /// flipped.
        /// </summary>
        public void SendSpeedChange(float speedScalar, bool isActivelyUsed)
        {
            // The flag is true when the pressed state changed since the last send. A release or a
            // press is then sent even if the speed barely moved, so the service never keeps a
            // stale pressed state.
            bool hack = this.ThrottlePressed != isActivelyUsed; // need to send if the bool flips
            // Speed changes under 0.05 are dropped unless the pressed state flipped. For example,
            // with Throttle at 0.50, a new 0.53 is dropped and 0.56 is sent.
            if ((System.Math.Abs(this.Throttle - speedScalar) < kMinThrottleChange) && (!hack))
            {
                return;
            }

            // Throttle is shared by SendSpeedChange and SendThrottle. HandleThrottleUpdated also
            // overwrites it, so the 0.05 filter is measured against whichever of these wrote last,
            // including values from the service.
            this.Throttle = speedScalar;
            // Both baselines are updated together, and only on calls that are sent. A dropped call
            // leaves ThrottlePressed as it was, so a later flip is still detected.
            this.ThrottlePressed = isActivelyUsed;

            DAS.Debug("GamepadData.SendSpeedChange", "playerId " + Player.GamePlayerId + "Speed Value " + speedScalar);
            // The service receives the caller's value and pressed flag. This equals the new
            // Throttle, because it was just assigned.
            ApplicationServices.GameService.SetDrivingSpeed(Player.GamePlayerId, speedScalar, isActivelyUsed);
        }

        /// <summary>
        /// Brake values go straight through with no clamp or change threshold. Repeated identical
        /// calls each produce a message.
        /// </summary>
        public void SendBrake(float decelScalar, bool isBraking)
        {
            // Brake commands are not filtered and Throttle is left alone, so every call sends a
            // message.
            DAS.Debug("GamepadData.SendBrake", "playerId " + Player.GamePlayerId + "Brake Value " + decelScalar);
            // ThrottlePressed is untouched by braking, so the next SendSpeedChange still compares
            // its pressed flag with the last throttle call, not with the brake state.
            ApplicationServices.GameService.SetDrivingBrake(Player.GamePlayerId, decelScalar, isBraking);
        }

        /// <summary>
        /// This sends through SendThrottleChange, a different service call from SetDrivingSpeed,
        /// although both read and update the same Throttle baseline.
        /// </summary>
        public void SendThrottle(float throttle)
        {
            // This uses the same 0.05 filter and Throttle baseline as SendSpeedChange but ignores
            // ThrottlePressed, so it never sends just because the pressed state changed.
            if (System.Math.Abs(this.Throttle - throttle) < kMinThrottleChange)
            {
                return;
            }

            // ThrottlePressed keeps the value from the last SendSpeedChange, so a later
            // SendSpeedChange can still detect a pressed-state flip.
            this.Throttle = throttle;
            // The property is sent, which at this point holds the throttle argument.
            ApplicationServices.GameService.SendThrottleChange(Player.GamePlayerId, Throttle);
        }

        /// <summary>
        /// Each call sends a message. Nothing here filters repeats or records that rage mode was
        /// activated.
        /// </summary>
        public void SendRageModeActivated()
        {
            // This always sends true. Nothing shown here sends a deactivation.
            ApplicationServices.GameService.SendRageModeActivated(Player.GamePlayerId, true);
        }

        /// <summary>
        /// bayType is sent to the service exactly as received, even when GetBay has mapped an
        /// unknown value onto SupportBay locally.
        /// </summary>
        public void SendBayAction(uint bayType, Cyvavio.DriveEngine.ExternalInterface.BayAction action)
        {
            // The bay is looked up once here, and each later GetBay call in this method returns
            // the same object.
            GamepadBay bay = GetBay(bayType);

            // NextItemType is read before SetCurrentItem runs, so the selection moves one step on
            // from the current item.
            if (action == Cyvavio.DriveEngine.ExternalInterface.BayAction.BayActionSwitchItemRight)
            {
                // A switch is applied locally first. The cooldown is zeroed and item listeners are
                // told before the message goes out, so the screen shows the new item without
                // waiting for the service. The item type sent is the one just selected.
                bay.SetCurrentItem(GetBay(bayType).NextItemType());
                // Both cooldown fields are cleared at the same moment, so the new item shows no
                // cooldown until the service sends an item update with real values.
                bay.mCooldownData.CooldownValue = 0f;
                bay.mCooldownData.CooldownRate = 0f;
                // Listeners run before the message is sent. If one throws, the switch stays local
                // and nothing reaches the game service.
                ReceiveItemUpdateEvent(bay);
                DAS.Debug("GamepadData.Sender", "playerId " + Player.GamePlayerId + " sending bay swipe right " + bayType + " item type " + GetBay(bayType).CurrentItemType() + " action " + action);
                ApplicationServices.GameService.SendBayAction(Player.GamePlayerId, bayType, GetBay(bayType).CurrentItemType(), action);
            }
            else if (action == Cyvavio.DriveEngine.ExternalInterface.BayAction.BayActionSwitchItemLeft)
            {
                // GetBay(bayType) returns the same object as bay here, so this changes the same
                // bay the cooldown lines below reset.
                GetBay(bayType).SetCurrentItem(GetBay(bayType).PreviousItemType());
                // Same order as the right switch: select the previous item, clear cooldown, notify
                // listeners, log, then send.
                bay.mCooldownData.CooldownValue = 0f;
                bay.mCooldownData.CooldownRate = 0f;
		        // Listeners get the bay after its item and cooldown have both changed, and before
		        // the service has heard of the switch.
		        ReceiveItemUpdateEvent(bay);
                // CurrentItemType is read after the change, so both the log and the message carry
                // the newly selected type.
                DAS.Debug("GamepadData.Sender", "playerId " + Player.GamePlayerId + " sending bay swipe left " + bayType + " item type " + GetBay(bayType).CurrentItemType() + " action " + action);
                ApplicationServices.GameService.SendBayAction(Player.GamePlayerId, bayType, GetBay(bayType).CurrentItemType(), action);
            }
            else
            {
                // Every other action sends the bay's current item unchanged and leaves local state
                // alone. Any state change comes back through HandleItemUpdated or
                // HandleBayUpdated.
                ApplicationServices.GameService.SendBayAction(Player.GamePlayerId, bayType, GetBay(bayType).CurrentItemType(), action);
            }
        }

        /// <summary>
        /// Only the request is sent. PauseData and OnGamePauseEvent change only when the service
        /// replies with a pause message.
        /// </summary>
        public void SendPause()
        {
            ApplicationServices.GameService.SendPause(Player.GamePlayerId);
        }

        /// <summary>
        /// Sends the resume request. OnGameResumeEvent fires only when the resume message comes
        /// back.
        /// </summary>
        public void SendResume()
        {
            ApplicationServices.GameService.SendResume(Player.GamePlayerId);
        }

        /// <summary>
        /// Sends the quit request. Local quit listeners run only when a game-exited message
        /// arrives.
        /// </summary>
        public void SendQuit()
        {
            ApplicationServices.GameService.SendQuit(Player.GamePlayerId);
        }

        /// <summary>
        /// Each Receive method runs its listeners on the calling thread, in subscription order. If
        /// one listener throws, the rest are skipped and the exception reaches whoever called the
        /// Handle or Send method.
        /// </summary>
        public void ReceiveEnergyEvent()
        {
            // safe to use the invoke now
            if (mOnEnergyUpdate != null)
            {
                mOnEnergyUpdate();
            }
        }

        /// <summary>
        /// Called at the end of HandleVehicleDisabled, after Disabled is filled.
        /// </summary>
        public void ReceiveDisabledEvent()
        {
            // safe to use the invoke now
            if (mOnDisabledEvent != null)
            {
                mOnDisabledEvent();
            }
        }

        /// <summary>
        /// Called once HandleItemListUpdated has reset both bays.
        /// </summary>
        public void ReceiveItemListEvent()
        {
            // safe to use the invoke now
            if (mOnItemListEvent != null)
            {
                mOnItemListEvent();
            }
        }

        /// <summary>
        /// Has two callers: HandleItemUpdated with the bay a service message named, and
        /// SendBayAction after a local left or right switch.
        /// </summary>
        public void ReceiveItemUpdateEvent(GamepadBay bay)
        {
            // safe to use the invoke now
            if (mOnItemUpdate != null)
            {
                mOnItemUpdate(bay);
            }
        }

        /// <summary>
        /// The debug entry is written on every call, even when no listener is subscribed.
        /// </summary>
        public void ReceiveItemSwitchEvent()
        {
            DAS.Debug ("MiloShuffle.GamePadData.ReceiveItemSwitchEvent", "ReceiveItemSwitchEvent");

            // safe to use the invoke now
            if (mOnItemSwitchEvent != null)
            {
                mOnItemSwitchEvent();
            }
        }

        /// <summary>
        /// Called after HandleBayUpdated has stored the new bay state.
        /// </summary>
        public void ReceiveBayUpdateEvent()
        {
            // safe to use the invoke now
            if (mOnBayUpdate != null)
            {
                mOnBayUpdate();
            }
        }

        /// <summary>
        /// Called after HandleGamepadUpdated has stored IsControllerDisabled.
        /// </summary>
        public void ReceiveGamePadUpdateEvent()
        {
            // safe to use the invoke now
            if (mOnGamePadUpdateEvent != null)
            {
                mOnGamePadUpdateEvent();
            }
        }

        /// <summary>
        /// Called after ThrottleEnabled has been stored.
        /// </summary>
        public void ReceiveThrottleEnabledEvent()
        {
            // safe to use the invoke now
            if (mOnThrottleEnabledEvent != null)
            {
                mOnThrottleEnabledEvent();
            }
        }

        /// <summary>
        /// Called only from HandleThrottleUpdated, after Throttle holds the service's value.
        /// </summary>
        public void ReceiveThrottleEvent()
        {
            // safe to use the invoke now
            if (mOnThrottleUpdateEvent != null)
            {
                mOnThrottleUpdateEvent();
            }
        }

        /// <summary>
        /// The value goes to listeners and nowhere else, so a listener subscribing later cannot
        /// read it.
        /// </summary>
        public void ReceiveSetUIThrottleEvent(float normalizedValue)
        {
            // safe to use the invoke now
            if (mOnSetUIThrottleEvent != null)
            {
                mOnSetUIThrottleEvent(normalizedValue);
            }
        }

        /// <summary>
        /// Called after the meter fields are stored.
        /// </summary>
        public void ReceiveRageModeMeterUpdate()
        {
            // safe to use the invoke now
            if (this.mOnRageModeMeterUpdateCallback != null)
            {
                mOnRageModeMeterUpdateCallback();
            }
        }

        /// <summary>
        /// Called after the kill count is stored.
        /// </summary>
        public void ReceiveRageModeKillCountUpdate()
        {
            // safe to use the invoke now
            if (this.mOnRageModeKillCountUpdateCallback != null)
            {
                mOnRageModeKillCountUpdateCallback();
            }
        }

        /// <summary>
        /// Called after the item-control fields are stored.
        /// </summary>
        public void ReceiveRageModeItemControlUpdate()
        {
            // safe to use the invoke now
            if (this.mOnRageModeItemControlUpdateCallback != null)
            {
                mOnRageModeItemControlUpdateCallback();
            }
        }

        /// <summary>
        /// Called for every delocalized message, including ones about other players.
        /// </summary>
        public void ReceiveDelocalizedEvent()
        {
            // safe to use the invoke now
            if (mOnDelocalizedEvent != null)
            {
                mOnDelocalizedEvent();
            }
        }

        public void ReceiveLowBatteryEvent(byte playerId,bool batteryLow)
        {
            if (mOnLowBatteryEvent != null)
            {
                // Both the reporting player's id and the flag are forwarded, even when the message
                // is for another player.
                mOnLowBatteryEvent (playerId,batteryLow);
            }
        }

        /// <summary>
        /// Called after PauseData has been overwritten.
        /// </summary>
        public void ReceiveGamePauseEvent()
        {
            if (this.mOnGamePauseEvent!= null)
            {
                mOnGamePauseEvent();
            }
        }

        /// <summary>
        /// Called after SpeedCurveData holds the new curve.
        /// </summary>
        public void ReceiveSpeedCurveEvent()
        {
            if (this.mOnSpeedCurveGenerated != null)
            {
                mOnSpeedCurveGenerated();
            }
        }

        /// <summary>
        /// Called from HandleGameResumed with no stored state.
        /// </summary>
        public void ReceiveGameResumeEvent()
        {
            if (this.mOnGameResumeEvent!= null)
            {
                mOnGameResumeEvent();
            }
        }

        /// <summary>
        /// Called from HandleGameExited.
        /// </summary>
        public void ReceiveGameQuitEvent()
        {
            if (this.mOnGameQuitEvent!= null)
            {
                mOnGameQuitEvent();
            }
        }

        /// <summary>
        /// All score paths end here, including HandleTeamScoreUpdated.
        /// </summary>
        public void ReceiveScoreUpdateEvent()
        {
            if (this.mOnScoreUpdateEvent != null)
            {
                mOnScoreUpdateEvent();
            }
        }

        public void ReceivePlayersReadyForCountdownEvent(byte[] playerIds)
        {
            if (this.mOnPlayersReadyForCountdown != null)
            {
                // Listeners receive the array given to HandlePlayersReadyForCountdown.
                mOnPlayersReadyForCountdown(playerIds);
            }
        }

        /// <summary>
        /// Called from HandleStartCountdownSequence.
        /// </summary>
        public void ReceiveStartCountdownSequence()
        {
            if (this.mOnStartCountdownSequence != null)
            { 
                mOnStartCountdownSequence();
            }
        }

        /// <summary>
        /// Called only from HandleRankUpdated.
        /// </summary>
        public void ReceiveRankUpdateEvent()
        {
            if (this.mOnRankUpdateEvent != null)
            {
                mOnRankUpdateEvent();
            }
        }

        /// <summary>
        /// Called from HandleGoalCompleted after Rank is set.
        /// </summary>
        public void ReceiveGoalReachedUpdateEvent()
        {
            if (this.mOnGoalReachedUpdateEvent != null)
            {
                mOnGoalReachedUpdateEvent();
            }
        }

        /// <summary>
        /// The debug entry is written even when nobody listens.
        /// </summary>
        public void ReceivePromptUserStartGameEvent()
        {
            DAS.Debug("GamePadData", "ReceivePromptUserStartGameEvent");            
            if (this.mOnUserPromptGameStart != null)
            {
                mOnUserPromptGameStart();
            }
        }

        /// <summary>
        /// Called from HandleGameCompleted.
        /// </summary>
        public void ReceiveResultsEvent()
        {
            if (this.mOnResultsEvent != null)
            {
                mOnResultsEvent();
            }
        }

        /// <summary>
        /// Called after GameEndState has been stored.
        /// </summary>
        public void ReceiveGameEndEvent()
        {
            if (this.mOnGameEndEvent != null)
            {
                mOnGameEndEvent();
            }
        }

        /// <summary>
        /// The argument is passed through unchanged to the cutscene-begin listeners.
        /// </summary>
        public void ReceiveTutorialPhaseStartEvent(BaseStation.CutsceneEvent tutorialEvent)
        {
            if (this.mOnTutorialPhaseStart != null)
            {
                mOnTutorialPhaseStart(tutorialEvent);
            }
        }

        public void ReceiveTutorialPhaseEndEvent(BaseStation.CutsceneEvent tutorialEvent)
        {
            if (this.mOnTutorialPhaseEnd != null)
            {
                mOnTutorialPhaseEnd(tutorialEvent);
            }
        }

        /// <summary>
        /// shouldTransition reaches listeners unchanged.
        /// </summary>
        public void ReceiveCrashCoursePhaseSuccessEvent(bool shouldTransition)
        {
            if (this.mOnCrashCoursePhaseSuccess != null)
            {
                this.mOnCrashCoursePhaseSuccess(shouldTransition);
            }
        }

        /// <summary>
        /// Called from HandleCrashCourseReminder.
        /// </summary>
        public void ReceiveCrashCourseReminderEvent()
        {
            if (this.mOnCrashCourseReminder != null)
            {
                this.mOnCrashCourseReminder();
            }
        }

        /// <summary>
        /// Called after CountdownData has handled the same player id.
        /// </summary>
        public void ReceiveCountdownRequestedEvent(byte playerId)
        {
            if (this.mOnCountdownRequestedCallback != null)
            {
                this.mOnCountdownRequestedCallback(playerId);
            }
        }

        /// <summary>
        /// Called from HandleTimeTrialIntermission with the next player's id.
        /// </summary>
        public void ReceiveTimeTrialIntermissionEvent(byte nextPlayerId)
        {
            if (mOnTimeTrialIntermission != null)
            {
                mOnTimeTrialIntermission(nextPlayerId);
            }
        }

        /// <summary>
        /// Called for every rumble message, whatever its player id.
        /// </summary>
        public void ReceiveRumbleEvent()
        {
            if (this.mOnRumbleEvent != null)
            {
                mOnRumbleEvent();
            }
        }

        /// <summary>
        /// Called from HandleVehicleOnTrack with the message's vehicle id.
        /// </summary>
        public void ReceivedVehicleOnTrackEvent(ulong vehicleId)
        {
            if (this.mOnVehicleOnTrackEvent != null)
            {
                mOnVehicleOnTrackEvent(vehicleId);
            }
        }

        /// <summary>
        /// Called from HandleVehicleLineupComplete.
        /// </summary>
        public void ReceivedVehiclesCompletedLineUpEvent()
        {
            if (this.mOnVehiclesCompletedLineUp != null)
            {
                mOnVehiclesCompletedLineUp();
            }
        }

        /// <summary>
        /// Called from HandleProceedToGameCountdown.
        /// </summary>
        public void ReceivedNativeGamepadNavigateToGameCountdownEvent()
        {
            if (this.mOnNativeGamepadNavigateToGameCountdown != null)
            {
                mOnNativeGamepadNavigateToGameCountdown();
            }
        }
	    
	    /// <summary>
	    /// Called from HandleUnderPowerEffect after PowerZone has been overwritten.
	    /// </summary>
	    public void ReceivePowerZoneEvent()
        {
            // safe to use the invoke now
            if (this.mOnPowerZoneEvent != null)
            {
                mOnPowerZoneEvent();
            }
        }

        /// <summary>
        /// Values are stored as received, with no clamping, and the message's player is not
        /// checked. The band test uses &lt;=, so a Percent equal to a slice limit stays in the
        /// lower band: with MaxFirstSlice 0.33, a Percent of 0.33 gives RelativeMaxFillAmount 0.33.
        /// A negative Percent also lands in the first band.
        /// </summary>
        public void HandleEnergyUpdated(Cyvavio.DriveEngine.ExternalInterface.EnergyUpdated energyUpdated)
        {
            float percent = energyUpdated.energyPercent;
            // The rate is stored as given. It is not applied to Percent here.
            float rate = energyUpdated.velocityRatePercentPerSecond;
            bool isReceivingDamage = energyUpdated.isReceivingDamage;

            DAS.Debug("Gamepad", "EnergyCallback " + percent + " " + rate + " " + isReceivingDamage);
            // Percent must be stored before the band checks below, which read it back.
            Energy.Percent = percent;
            Energy.VelocityRatePercentPerSeconds = rate;
            Energy.IsReceivingDamage = isReceivingDamage;
            
            
            // Percent is placed in one of three bands so the gauge knows the top of the band it is
            // in. The slice limits are on the same scale as Percent, and the top band is capped at
            // 1. For example, with slices at 0.33 and 0.66, a Percent of 0.5 gives 0.66 and 0.8
            // gives 1.
            if (Energy.Percent <= Energy.MaxFirstSlice) {
                Energy.RelativeMaxFillAmount = Energy.MaxFirstSlice;
            } else if (Energy.Percent <= Energy.MaxSecondSlice) {
                Energy.RelativeMaxFillAmount = Energy.MaxSecondSlice;
            } else {
                Energy.RelativeMaxFillAmount = 1;
            }          
            // Listeners run only after Percent, rate, damage flag and RelativeMaxFillAmount are
            // all consistent with this message.
            ReceiveEnergyEvent();
        }

        /// <summary>
        /// New slice limits are not applied to RelativeMaxFillAmount here. They take effect only
        /// when the next energy update runs the band checks.
        /// </summary>
        public void HandleEnergySlicesValuesUpdated(BaseStation.EnergySlicesValuesUpdate energySlicesvaluesUpdate)
        {
            // The limits are stored as sent. Nothing checks that the first is below the second,
            // and no event is raised.
            Energy.MaxFirstSlice = energySlicesvaluesUpdate.maxFirstSlice;
            Energy.MaxSecondSlice = energySlicesvaluesUpdate.maxSecondSlice;
        }

        public void HandleVehicleDisabled(Cyvavio.DriveEngine.ExternalInterface.VehicleDisabled vehicleDisabled)
        {
            // playerId is read only for the log line below.
            byte playerId = vehicleDisabled.playerId;
            // send teh disabled data
            uint attacker = vehicleDisabled.opponentId;
            uint item = vehicleDisabled.itemId;
            float duration = vehicleDisabled.duration;

            DAS.Debug("Gamepad", "DisabledCallback " + " " + attacker + " killed " + playerId + " with " + item + "; will be disabled for seconds " + duration);

            // Disabled is overwritten for any playerId in the message. playerId is only logged.
            Disabled.opponentId = attacker;
            Disabled.itemTypeId = item;

            // The duration is stored exactly as the message gives it. Nothing here counts it down
            // or clears Disabled when it runs out.
            Disabled.duration = duration;
            
            // alert the unity side delegates
            ReceiveDisabledEvent();
        }
        
        public void HandleUnderPowerEffect(Cyvavio.DriveEngine.ExternalInterface.UnderPowerZoneEffect underPowerZoneEffect)
        {
            byte playerId = underPowerZoneEffect.playerId;
            uint attacker = underPowerZoneEffect.sourcePlayerId;
            uint item = underPowerZoneEffect.itemId;
            // underEffect is true while the effect holds and false when it ends. Both cases
            // overwrite the same PowerZone object.
            bool hacked = underPowerZoneEffect.underEffect;

            DAS.Debug("Gamepad", "HackedCallback " + " " + attacker + " hacked " + playerId + " with " + item + "; will be hacked, bool: " + hacked);

            // PowerZone is overwritten for any playerId in the message, and isUnderEffect holds
            // only the latest state.
            PowerZone.opponentId = attacker;
            PowerZone.itemId = item;
            PowerZone.isUnderEffect = hacked;
            
            // alert the unity side delegates
            ReceivePowerZoneEvent();
        }

        public void HandleItemListUpdated(Cyvavio.DriveEngine.ExternalInterface.ItemListUpdated itemListUpdated)
        {
            ushort[] weapons = itemListUpdated.weapons;
            // Both item arrays must be non-null, because their lengths are read before anything
            // else.
            uint weaponsLength = (uint)weapons.Length;
            // The starting indexes are handed to Reset without being checked against the list
            // lengths here.
            int weaponsInitialIndex = itemListUpdated.weaponIndex;
            ushort[] support = itemListUpdated.support;
            uint supportLength = (uint)support.Length;
            int supportInitialIndex = itemListUpdated.supportIndex;

            DAS.Debug("Gamepad", "ItemListCallback got weapons " + weaponsLength + " got support items " + supportLength + " for player " + itemListUpdated.playerId);
            // Reset replaces each bay's whole item list and starts it at the index the message
            // supplies.
            AttackBay.Reset(GameItem.GetItems(weapons, weaponsLength), weaponsInitialIndex);
            SupportBay.Reset(GameItem.GetItems(support, supportLength), supportInitialIndex);
            // A single event follows both resets, so listeners never see one bay with a new list
            // and the other with its old one.
            ReceiveItemListEvent();
        }

        public void HandleItemUpdated(Cyvavio.DriveEngine.ExternalInterface.ItemUpdated  itemUpdated)
        {
            uint bayType = itemUpdated.bayType;
            // itemId is read only for logging. This handler changes the bay's state and cooldown
            // but never its current item.
            uint itemId = itemUpdated.itemId;
            float cooldownVal = itemUpdated.cooldownVal;
            float cooldownRate = itemUpdated.cooldownRate;
            Cyvavio.DriveEngine.ExternalInterface.ItemActionState itemActionState = itemUpdated.itemActionState;

            DAS.Debug("Gamepad", "ItemUpdateCallback bay " + bayType + " item " + itemId + " state " + itemActionState);
            // An unknown bayType writes the cooldown and item state into the support bay.
            GamepadBay bay = GetBay(bayType);
            // State and cooldown values are stored before the event. These are also the values
            // that a local switch in SendBayAction had set to zero.
            bay.mItemState = itemActionState;
            bay.mCooldownData.CooldownValue = cooldownVal;
            bay.mCooldownData.CooldownRate = cooldownRate;

            ReceiveItemUpdateEvent(bay);
        }


        public void HandleSwitchItemBay(Cyvavio.DriveEngine.ExternalInterface.SwitchItemBay switchItemBay)
        {
            // bayType goes through GetBay, so any value other than the attack bay's type switches
            // the support bay.
            uint bayType = switchItemBay.bayType; 
            int itemIndex = switchItemBay.itemIndex; 

            DAS.Debug("MiloShuffle.GamePadData.HandleSwitchItemBay", "HandleSwitchItemBay itemIndex = " + itemIndex);

            GamepadBay bay = GetBay(bayType);

            // An index at or past the item count is dropped without switching the item or raising
            // an event.
            if (itemIndex < bay.Items.Count)
            {
                // The entry's item type is passed rather than the index, because SetCurrentItem
                // takes a type. SendBayAction's local switches call it the same way.
                bay.SetCurrentItem(bay.Items[itemIndex].ItemType);
                DAS.Info("MiloShuffle.Gamepad", "HandleSwithItembay " + bayType + " item index " + itemIndex + "item name " +  bay.Items[itemIndex].ItemName);
                // Unlike a local switch in SendBayAction, this leaves the bay's cooldown values
                // alone and raises OnItemSwitchEvent rather than OnItemUpdateEvent.
                ReceiveItemSwitchEvent();
            }
        }

        public void HandleBayUpdated(Cyvavio.DriveEngine.ExternalInterface.BayUpdated  bayUpdated)
        {
            uint bayType = bayUpdated.bayType;
            Cyvavio.DriveEngine.ExternalInterface.BayActionState bayActionState = bayUpdated.bayActionState;

            DAS.Debug("Gamepad", "BayUpdateCallback bay " + bayType + " state " + bayActionState);
            // The same GetBay rule applies, so an unknown bayType updates the support bay's state.
            GamepadBay bay = GetBay(bayType);
            // Only the bay state changes. The current item and cooldown are untouched.
            bay.mBayState = bayActionState;
            ReceiveBayUpdateEvent();
        }

        public void HandleGamepadUpdated(Cyvavio.DriveEngine.ExternalInterface.GamepadUpdated gamepadUpdated)
        {
            // enabled true means the controls are on, so IsControllerDisabled becomes false.
            bool enabled = gamepadUpdated.enabled;

            DAS.Debug("Gamepad", "GamepadUpdateCallback enabled " + enabled);
            // The inverse of the received flag is stored before listeners are told.
            IsControllerDisabled = !enabled;
            ReceiveGamePadUpdateEvent();
        }

        public void HandleGameEndStateUpdated(Cyvavio.DriveEngine.ExternalInterface.GameEndStateUpdated gameEndStateUpdated)
        {
            DAS.Debug("Gamepad", "GameEndStateCallback " + gameEndStateUpdated.gameEndState);
            // The end state is stored before listeners run, so they can read it from GameEndState.
            GameEndState = gameEndStateUpdated.gameEndState;
            ReceiveGameEndEvent();
        }

        public void HandleThrottleEnabled(Cyvavio.DriveEngine.ExternalInterface.ThrottleEnabled throttleEnabled)
        {
            bool enabled = throttleEnabled.enabled;
            DAS.Debug("Gamepad", "ThrottleEnabledCallback enabled " + enabled);
            // Stored as received. Repeating the same value still raises the event.
            ThrottleEnabled = enabled;
            ReceiveThrottleEnabledEvent();
        }

        public void HandleThrottleUpdated(Cyvavio.DriveEngine.ExternalInterface.ThrottleUpdated throttleUpdated)
        {
            // Not clamped. The value replaces the shared baseline as it is.
            float value = throttleUpdated.value;
            DAS.Debug("Gamepad", "ThrottleValueChangedCallback value " + value);
            // A value from the service becomes the baseline that SendSpeedChange and SendThrottle
            // compare against.
            Throttle = value;
            ReceiveThrottleEvent();
        }

        public void HandleSetUIThrottle(Cyvavio.DriveEngine.ExternalInterface.SetUIThrottle setUIThrottle)
        {
            // The normalized value is logged and passed on, but never stored.
            float normalizedValue = setUIThrottle.normalizedValue;
            DAS.Debug("Gamepad", "HandleSetUIThrottle value " + normalizedValue);
            // The UI throttle value is only passed on to listeners. Throttle is not changed.
            ReceiveSetUIThrottleEvent(normalizedValue);
        }

        public void HandleRageModeMeterUpdated(Cyvavio.DriveEngine.ExternalInterface.RageModeMeterUpdated rageModeMeterUpdated)
        {
            // Each meter message replaces the direction flag, rate and meter value together.
            RageMeterIncreasingMode = rageModeMeterUpdated.isIncreasing;
            RageModeMeterRateOfChange = rageModeMeterUpdated.rateOfChange;
            // RageModeBSMeterValue is written here and by HandleRageModeItemControlUpdated, and
            // whichever message arrives last wins.
            RageModeBSMeterValue = rageModeMeterUpdated.bsRageModeMeterValue;

            ReceiveRageModeMeterUpdate();

        }

        public void HandleRageModeKillCountUpdated(Cyvavio.DriveEngine.ExternalInterface.RageModeKillCountUpdated rageModeKillCountUpdated)
        {
            // The kill count is replaced, not added to.
            RageModeBSKillCount = rageModeKillCountUpdated.killCount;

            ReceiveRageModeKillCountUpdate();
        }

        public void HandleRageModeItemControlUpdated(Cyvavio.DriveEngine.ExternalInterface.RageModeItemControlUpdated rageModeItemControlUpdated)
        {
            // The flag is replaced on each message, so it holds only the latest start or stop.
            RageModeItemHasBeenStartedOrStopped = rageModeItemControlUpdated.hasItemBeenStarted;
            // The duration property takes the message's rateOfChangeForMeterDecrease field, stored
            // as given.
            RageModeItemUseDuration = rageModeItemControlUpdated.rateOfChangeForMeterDecrease;
            // This shares RageModeBSMeterValue with HandleRageModeMeterUpdated, so either message
            // overwrites it.
            RageModeBSMeterValue = rageModeItemControlUpdated.bsRageModeMeterValue;

            ReceiveRageModeItemControlUpdate();
        }

        public void HandleVehicleDelocalized(Cyvavio.DriveEngine.ExternalInterface.VehicleDelocalized vehicleDelocalized)
        {
            bool delocalized = vehicleDelocalized.delocalized;
            // The message's playerId is read into a uint and compared with this player's id.
            uint vehicleId = vehicleDelocalized.playerId;

            DAS.Debug("Gamepad", "VehicleDelocalizedCallback delocalized " + " playerid: " + vehicleId + " delocalized: " + delocalized);

            // if self
            if (vehicleId == Player.GamePlayerId) {
                this.IsDelocalized = delocalized;
                // Each delocalized report about this player clears the sound flag, whether the
                // vehicle lost or regained localization.
                this.HasPlayedDelocalizedSound = false;
            }
            // Raised outside the self check, so it fires for every vehicle's message.
            ReceiveDelocalizedEvent();
        }

        public void HandleVehicleBatteryLow(Cyvavio.DriveEngine.ExternalInterface.VehicleBatteryLow vehicleBatteryLow)
        {
            byte playerId = vehicleBatteryLow.playerId;
            // The flag is read before the self check so that it can be forwarded for every player.
            bool batteryLow = vehicleBatteryLow.batteryLow;
            DAS.Debug("Gamepad", "VehicleBatteryLowCallback isBatteryLow " + batteryLow);
            // Only this player's own message updates IsBatteryLow and clears the sound flag. The
            // event is raised for every player and carries the playerId so listeners can tell
            // whose battery it is.
            if (playerId == Player.GamePlayerId)
            {
                // Both true and false reports from this player are stored, so the flag also clears
                // when the battery recovers.
                IsBatteryLow = batteryLow;
                HasPlayedLowBatterySound = false;
            }
            ReceiveLowBatteryEvent(playerId,batteryLow);
        }

        public void HandleGamePaused(Cyvavio.DriveEngine.ExternalInterface.GamePaused gamePaused)
        {
            uint owner = gamePaused.ownerId;
            uint originator = gamePaused.originatorId;
            bool resume = gamePaused.canResume;
            Cyvavio.DriveEngine.ExternalInterface.GamePauseState state = gamePaused.state;
            
            DAS.Debug("Gamepad", "GamePauseCallback");
            // Each pause message replaces all four pause fields. Nothing from an earlier pause is
            // kept.
            this.PauseData.ownerId = owner;
            this.PauseData.originatorId = originator;
            this.PauseData.canResume = resume;
            this.PauseData.pauseState = state;
            
            ReceiveGamePauseEvent();
        }

        public void HandleSpeedCurveGenerated(Cyvavio.DriveEngine.ExternalInterface.SpeedCurveGenerated speedCurve)
        {
            byte playerId = speedCurve.playerId;
            // Both coordinate arrays are stored by reference, and their lengths are not compared
            // here.
            float[] vertCoords = speedCurve.vertCoords;
            float[] horCoords = speedCurve.horzCoords;
            float maxThrottle = speedCurve.dangerThrottle;

            DAS.Debug("Gamepad", "GameSpeedCurveCallback");
            // All curve fields are set before listeners run, so listeners read a complete curve.
            this.SpeedCurveData.playerId = playerId;
            this.SpeedCurveData.vertCurve = vertCoords;
            this.SpeedCurveData.horCurve = horCoords;
            // dangerThrottle is stored on the curve object as given.
            this.SpeedCurveData.dangerThrottle = maxThrottle;

            ReceiveSpeedCurveEvent();
        }

        public void HandleGameResumed(Cyvavio.DriveEngine.ExternalInterface.GameResumed gameResume)
        {
            // Nothing is stored on resume. PauseData keeps the last pause message's values.
            DAS.Debug("Gamepad", "GameResumeCallback");
            
            // The GameResumed payload is not read.
            ReceiveGameResumeEvent();
        }

        public void HandleGameExited(Cyvavio.DriveEngine.ExternalInterface.GameExited gameExited)
        {
            DAS.Debug("Gamepad", "GameQuitCallback");
            
            // Nothing is reset on exit. All session state stays as the last messages left it.
            ReceiveGameQuitEvent();
        }

        public void HandlePromptUserStartGameTriggered(Cyvavio.DriveEngine.ExternalInterface.PromptUserStartGameTriggered promptUser)
        {
            DAS.Debug("Gamepad", "PromptUserStartGameCallback");
            
            // The prompt message's payload is not read.
            ReceivePromptUserStartGameEvent();
        }

        public void HandleVehicleOnTrack(Cyvavio.DriveEngine.ExternalInterface.VehicleOnTrack vehicleOnTrack)
        {
            // The id is logged and passed on, but not stored.
            ulong vehicleId = vehicleOnTrack.vehicleId;
            DAS.Debug("Gamepad", "VehicleOnTrackUpdateCallBack VehicleId: " + vehicleId);
            // The vehicle id is passed to listeners as a ulong, unlike the byte player ids used
            // elsewhere.
            ReceivedVehicleOnTrackEvent(vehicleId);
        }

        /// <summary>
        /// The argument carries no data and is not read.
        /// </summary>
        public void HandleVehicleLineupComplete(CLAD.Void vehicleLineupComplete)
        {
            DAS.Debug("Gamepad", "VehiclesCompletedLineUpCallBack");
            ReceivedVehiclesCompletedLineUpEvent();
        }

        /// <summary>
        /// The argument carries no data and is not read.
        /// </summary>
        public void HandleProceedToGameCountdown(CLAD.Void proceedToCountdown)
        {
            DAS.Debug("Gamepad", "NavigateToGameCountdownCallBack");
            ReceivedNativeGamepadNavigateToGameCountdownEvent();
        }

        /// <summary>
        /// The player id array is passed to listeners as received, with no copy or filtering here.
        /// </summary>
        public void HandlePlayersReadyForCountdown(byte[] playerIds)
        {
            DAS.Debug("Gamepad", "PlayersReadyForCountdownCallBack");
            // The same array reference reaches listeners.
            ReceivePlayersReadyForCountdownEvent(playerIds);
        }

        public void HandleStartCountdownSequence()
        {
            DAS.Debug("Gamepad", "StartCountdownSequenceCallBack");
            // Nothing is stored. Listeners get only the notification.
            ReceiveStartCountdownSequence();
        }

        /// <summary>
        /// Unlike the per-mode score handlers, this sets TeamScore with no team check.
        /// </summary>
        public void HandleTeamScoreUpdated(float teamScore)
        {
            // The float is stored exactly as given, for example 12.5 stays 12.5. No team
            // comparison is made.
            TeamScore = teamScore;
            ReceiveScoreUpdateEvent();
        }

        public void HandleBattleScoreUpdated(Cyvavio.DriveEngine.ExternalInterface.BattleScoreUpdated battleScore)
        {
            // ScoreData.playerId, first set to this player's id by GameTypeUpdated, is overwritten
            // with whichever player this message names.
            uint playerId = battleScore.playerId;
            uint killerId = battleScore.killerId;
            uint score = battleScore.score;
            byte teamId = battleScore.teamId;
            // The byte team score is widened to float when stored in TeamScore.
            byte teamScore = battleScore.teamScore;

            DAS.Debug("Gamepad", "BattleScoreUpdateCallback Player id: " + playerId + " killerId: " + killerId + " score: " + score + " team: " + teamId + " teamScore: " + teamScore);

            // The cast needs ScoreData to be a BattleScoreData, which GameTypeUpdated creates only
            // for the battle game definitions. Under any other game definition this throws
            // InvalidCastException before listeners hear of the update.
            BattleScoreData battlescoredata = (BattleScoreData) this.ScoreData;
            // Each battle message overwrites the player, killer and score fields together, so
            // ScoreData holds only the last player reported, not one entry per player.
            battlescoredata.playerId = playerId;
            battlescoredata.killerId = killerId;
            battlescoredata.score = score;

            // The team score is taken only when the message's team is this player's team. Other
            // teams' scores still raise the score event but leave TeamScore unchanged.
            if (Player.PlayerTeam.TeamId == teamId)
            {
                // For example, a teamScore byte of 7 is stored as 7f.
                TeamScore = teamScore;
            }

            ReceiveScoreUpdateEvent();
        }

        public void HandleRaceScoreUpdated(Cyvavio.DriveEngine.ExternalInterface.RaceScoreUpdated raceScore)
        {
            uint playerId = raceScore.playerId;
            uint lap = raceScore.lap;
            byte teamId = raceScore.teamId;
            byte teamScore = raceScore.teamScore;

            DAS.Debug("Gamepad", "RaceScoreUpdateCallback Player id: " + playerId + " lap: " + lap + " team: " + teamId + " teamScore: " + teamScore);

            // This works on whatever ScoreData subclass is present, so race updates need no
            // particular game type. The lap number goes into the generic score field.
            ScoreData scoredata = this.ScoreData;
            // The message's player id replaces the one GameTypeUpdated stored, as in the other
            // score handlers.
            scoredata.playerId = playerId;
            // The lap count takes the place of the score, so ScoreData.score is a lap number here
            // and a point score elsewhere.
            scoredata.score = lap;

            if (Player.PlayerTeam.TeamId == teamId)
            {
                // Byte team scores are widened to float, as in the battle handler.
                TeamScore = teamScore;
            }
            ReceiveScoreUpdateEvent();
        }

        public void HandleTagScoreUpdated(Cyvavio.DriveEngine.ExternalInterface.TagScoreUpdated tagScore)
        {
            // playerId is a byte here and is widened when stored into the score object.
            byte playerId = tagScore.playerId;
            uint score = tagScore.score;
            float scorePerSecond = tagScore.scorePerSecond;
            byte teamId = tagScore.teamId;
            byte teamScore = tagScore.teamScore;

            DAS.Debug("GamepadDataReceiver", "TagScoreUpdateCallback Player id: " + playerId + " score: " + score + " delta: " + scorePerSecond + " team: " + teamId + " teamScore: " + teamScore);

            // The cast needs a TagScoreData, which GameTypeUpdated creates only for Sprint,
            // KarWarsRally and CrisisResponse. Under any other game definition this throws
            // InvalidCastException.
            TagScoreData tagscoredata = (TagScoreData) this.ScoreData;
            tagscoredata.playerId = playerId;
            tagscoredata.score = score;
            // The per-second rate is stored as sent, and nothing here adds it to the score over
            // time.
            tagscoredata.scorePerSecond = scorePerSecond;

            if (Player.PlayerTeam.TeamId == teamId)
            {
                TeamScore = teamScore;
            }
            ReceiveScoreUpdateEvent();
        }

        public void HandleTimeTrialScoreUpdated(Cyvavio.DriveEngine.ExternalInterface.TimeTrialScoreUpdated timeTrialScore)
        {
            byte playerId = timeTrialScore.playerId; // The Player
            float totalTime = timeTrialScore.totalTime; // total time of all laps in seconds
            byte numLaps = timeTrialScore.numLaps; // number of laps
            byte teamId = timeTrialScore.teamId;
            // Time-trial team scores arrive as float and are stored without conversion.
            float teamScore = timeTrialScore.teamScore;

            DAS.Debug("GamepadDataReceiver", "TimeTrialScoreUpdateCallback Player id: " + playerId + " time: " + totalTime + " laps: " + numLaps + " team: " + teamId + " teamScore: " + teamScore);

            // The cast needs a TimeTrialScoreData, which GameTypeUpdated creates only for
            // TimeTrial. Any other game definition makes this throw InvalidCastException.
            TimeTrialScoreData timetrialScoreData = (TimeTrialScoreData) this.ScoreData;
            timetrialScoreData.playerId = playerId;
            timetrialScoreData.totalTime = totalTime;
            // With numLaps 0 the division gives infinity, or NaN when totalTime is also 0.
            // Converting that to uint gives an unspecified value in C#.
            timetrialScoreData.numLaps = numLaps;
            // The generic score holds the mean lap time in whole seconds, cut short by the uint
            // cast. For example, 95.7 s over 3 laps gives 31.9, which is stored as 31.
            timetrialScoreData.score = (uint)(totalTime / numLaps);

            if (Player.PlayerTeam.TeamId == teamId)
            {
                // The float team score is stored with no widening.
                TeamScore = teamScore;
            }
            ReceiveScoreUpdateEvent();

        }

        public void HandleRankUpdated(Cyvavio.DriveEngine.ExternalInterface.RankUpdated rankUpdated)
        {
            uint playerId = rankUpdated.playerId;
            // playerId is used only for logging. The rank values always land in Rank and TeamRank.
            uint rank = rankUpdated.rank;
            uint teamRank = rankUpdated.teamRank;

            DAS.Debug("Gamepad", "RankUpdateCallback Player id: " + playerId + " rank: " + rank + " team rank: " + teamRank);

            // Rank and TeamRank are overwritten whatever playerId the message carries. playerId is
            // only logged.
            Rank = rank;
            TeamRank = teamRank;
            // Listeners see Rank and TeamRank updated together.
            ReceiveRankUpdateEvent();
        }

        public void HandleGoalCompleted(Cyvavio.DriveEngine.ExternalInterface.GoalCompleted goalCompleted)
        {
            uint playerId = goalCompleted.playerId;
            // finalRank replaces Rank whatever the message's player id, and TeamRank is left as it
            // was.
            uint rank = goalCompleted.finalRank;

            DAS.Debug("Gamepad", "GoalCompletedUpdate Player id: " + playerId + " rank: " + rank);

            // The final rank overwrites Rank, but this raises the goal-reached event, not the rank
            // event. Rank listeners are not notified of this change.
            Rank = rank;
            ReceiveGoalReachedUpdateEvent();
        }
	
	public void HandleTutorialPhaseStart(BaseStation.CutsceneEvent tutorialEvent)
        {
            // This only forwards to OnCutsceneBeginEvent listeners. No tutorial state is kept
            // here.
            ReceiveTutorialPhaseStartEvent(tutorialEvent);
        }

        public void HandleTutorialPhaseEnd(BaseStation.CutsceneEvent tutorialEvent)
        {
            // This only forwards to OnCutsceneEndEvent listeners. No cutscene state is kept here.
            ReceiveTutorialPhaseEndEvent(tutorialEvent);
        }

        public void HandleCrashCoursePhaseSuccess(bool shouldTransition)
        {
            // shouldTransition is passed through to listeners unchanged.
            this.ReceiveCrashCoursePhaseSuccessEvent(shouldTransition);
        }

        public void HandleCrashCourseReminder()
        {
            // Only forwards the reminder. Nothing is stored.
            this.ReceiveCrashCourseReminderEvent();
        }

        public void HandleRumble(Cyvavio.DriveEngine.ExternalInterface.Rumble rumble)
        {
            // playerId is only logged. The rumble event is raised for any player's rumble message.
            uint playerId = rumble.playerId;
            DAS.Debug("Gamepad", "RumbleCallback playerId: " + playerId);
            // Raised for every rumble message, whatever its player id.
            ReceiveRumbleEvent();
        }

        /// <summary>
        /// GameCompleted's fields are not read, and none of the score or rank properties change
        /// here.
        /// </summary>
        public void HandleGameCompleted(Cyvavio.DriveEngine.ExternalInterface.GameCompleted result)
        {
            // The result payload is not read. Listeners get only the notification.
            ReceiveResultsEvent();
        }

        public void HandleCountdownRequested(byte playerId)
        {
            // CountdownData is updated before listeners run, so they read the new countdown state.
            this.CountdownData.HandleCountdownRequested(playerId);
            // Listeners get the same player id that CountdownData has just processed.
            ReceiveCountdownRequestedEvent(playerId);
        }

        /// <summary>
        /// The next player's id is not stored, so it reaches only listeners subscribed when this
        /// runs.
        /// </summary>
        public void HandleTimeTrialIntermission(byte nextPlayerId)
        {
            // Only listeners learn the next player id. Nothing is stored here.
            ReceiveTimeTrialIntermissionEvent(nextPlayerId);
        }

        /// <summary>
        /// Nothing is stored. Seconds left and sudden death reach only the listeners subscribed at
        /// that moment.
        /// </summary>
        public void HandleTimeLeftUpdated(int secondsLeft, bool isSuddenDeath)
        {
            if (this.mOnTimeLeftUpdateCallback != null)
            {
                // Seconds left is an int and is passed through unchecked, so negative values reach
                // listeners unchanged.
                this.mOnTimeLeftUpdateCallback(secondsLeft, isSuddenDeath);
            }
        }

        /// <summary>
        /// TakeoverData is filled in only when at least one listener is subscribed. With no
        /// subscriber, the whole message is dropped and TakeoverData keeps the previous takeover's
        /// values.
        /// </summary>
        public void HandlePlayerTakeover(byte playerId, byte newVehicleModelId, float slowMoDuration)
        {
            if (this.mTakeoverCallback != null)
            {
                DAS.Debug("Gamepad", "TakeoverCallback " + " " + playerId + " is taking over " + newVehicleModelId + "; with interstitial duration of " + slowMoDuration);

                TakeoverData.playerId = playerId;
                TakeoverData.vehicleModelId = newVehicleModelId;
                TakeoverData.slowdownDuration = slowMoDuration;

                // Listeners run after TakeoverData holds this takeover, so they can read the
                // values from either the arguments or the property.
                mTakeoverCallback(playerId, newVehicleModelId, slowMoDuration);
            }
        }

        public void HandleTakeoverSlowdownDone()
        {
            // This only notifies listeners. TakeoverData is left as it was.
            if (this.mOnTakeoverSlowdownDone != null)
            {
                // TakeoverData keeps the finished takeover's values after this fires.
                this.mOnTakeoverSlowdownDone();
            }
        }

        /// <summary>The engine has every player through the generic ready gate (ReadyGate_Component).</summary>
        public event System.Action OnReadyGatePassedEvent;

        /// <summary>
        /// Unlike the other events, this one has no explicit backing field, so the event itself is
        /// tested for null and invoked directly.
        /// </summary>
        public void HandleReadyGatePassed()
        {
            if (OnReadyGatePassedEvent != null)
            {
                OnReadyGatePassedEvent();
            }
        }
    }
}
