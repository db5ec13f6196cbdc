using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Threading;

namespace Cyvavio.Core.EventScheduler
{
    public static class ScheduleController // static class for now. used to be a monobehaviour but since this is first implementation in a project, don't want to rely on monos
    {
        // Local internal vars
        private static string                     _ScheduleFilePath                     = null;
        private static ScheduleJson               _CurrentlyLoadedSchedule              = null;
        private static bool                       _IsInitialized                        = false;
        private static bool                       _IsStarted                            = false;
        private static List<ScheduleJson.EventSpecObj> _QueuedEventsToSchedule          = new List<ScheduleJson.EventSpecObj>();
        private static bool                       _RemoveAllEvents                      = false;
        private static bool                       _LoggingEnabled                       = false;
        private static List<Timer>                _ActiveTimers                         = new List<Timer>();
        private static Dictionary<string, ScheduleJson.EventInstanceObj> _EventInstanceIdToEventSpecDictionary = new Dictionary<string, ScheduleJson.EventInstanceObj>();
        private static Dictionary<string, List<ScheduleJson.EventInstanceObj>> _EventIdToEventSpecDictionary = new Dictionary<string, List<ScheduleJson.EventInstanceObj>>();
        // Held around the schedule, its maps and its file, which the timers' callbacks change from thread-pool threads
        private static readonly object            _ScheduleLock                         = new object();
      
        // Public Accessors

        ///Event handler delagate definition, events come with instance id (could ne used to share an event amongst multiple systems
        public delegate void SheduledEventHandler(ScheduleJson.EventInstanceObj scheduledEvent);
        

        /// <value>An event notification that gets raised when an scheduled event fires</value>
        public static event SheduledEventHandler OnScheduledEvent;

        /// <value> Directory path to user persistance path. used for caching so it can happen on any platform </value>
        public static string ScheduleFilePath { 
            get { return _ScheduleFilePath; }
        }
        
        /// <value> Json serialized data used to schedule all events. </value>
        public static ScheduleJson CurrentlyLoadedSchedule {
            get { return _CurrentlyLoadedSchedule; }
        } 
            
        // Flag to encapsulate whether the schedule controller is initialized 
        public static bool IsInitialized {
            get { return _IsInitialized; }
        }


        // Public class methods ///////////////////////////////////
      
        /// <summary>
        /// Initialize the ScheduleController (must call this first!)
        /// </summary>
        /// <param name="path">path of where to save the events on disk.</param>
        public static void Initialize(string path, bool enableLogging=true)
        {

            if ( !_IsInitialized )
            {
                _LoggingEnabled = enableLogging;
                _ScheduleFilePath = path;
                LogIfEnabled("ScheduleController.Initialize: Initialized scheduler with path: " + _ScheduleFilePath );
                
                // If there is no file on disk yet, then we need to initialize it (Save file with blank EventSchedule)
                if ( !File.Exists(_ScheduleFilePath) || _RemoveAllEvents )
                {
                  ScheduleJson.SaveData( new ScheduleJson() );
                }
                
                //Load that file off disk
                _CurrentlyLoadedSchedule = ScheduleJson.LoadData();                
                _IsInitialized           = true;
                
            }
            else
            {
                Debug.LogError("ScheduleController.Initialize: EventScheduler is already initialized! Only initialize once.");
            }
        }


        /// <summary>
        /// Start the ScheduleController (must be done after initialization
        /// </summary>
         public static void Start()
         {             
             if ( _IsInitialized )
             {            
                 lock ( _ScheduleLock )
                 {
                     // Queued specs are added with addTimer false because SetUpEventTimers below
                     // covers every event, including these.
                     ScheduleQueuedEvents();  // schedule anything queued up
                     // Runs before timers are set so overdue events fire once at startup instead of
                     // each getting a zero-delay timer.
                     FirePendingEvents(); // fire off any expired events from last session
                     SetUpEventTimers();    //for any timer events in the future, set up the timer to raise an event at the right time
                     _IsStarted = true;
                 }
             }
             else
             {
                Debug.LogError("ScheduleController.Start: EventScheduler is not initialized! Initialize before starting.");
             }
         }

        /// <summary>
        /// Schedule an Json definition of an event. 
        /// Must already be initialized!!
        /// </summary>
        public static void ScheduleEvents(ScheduleJson.EventSpecObj eventSpecData, bool addTimer=true)
        {      
        
            lock ( _ScheduleLock )
            {
              // A null schedule means Initialize has not loaded yet, so the spec is kept until Start
              // runs.
              if ( _CurrentlyLoadedSchedule != null )
                {
                    LogIfEnabled("ScheduleController.ScheduleEvents: EventId: " + eventSpecData.EventId + " addTimer: " + addTimer);
            
                    // Generate 1 or potentially multiple event instances from an event spec
                     List<ScheduleJson.EventInstanceObj> newEventInstances = ScheduleJson.GenerateEventInstancesFromSpec(eventSpecData);

                    // Add to currently running schedule, and save it, generate dictionary caches as we go
                    _CurrentlyLoadedSchedule.Events.AddRange(newEventInstances);
                 
                    for ( int i = 0; i < newEventInstances.Count; i++ )
                    {
                        // Dictionary.Add throws on a duplicate instance id, which happens after this
                        // list already took the instances through AddRange.
                        _EventInstanceIdToEventSpecDictionary.Add( newEventInstances[i].InstanceId , newEventInstances[i] );
                        if ( !_EventIdToEventSpecDictionary.ContainsKey( newEventInstances[i].EventId ) )
                            {
                                _EventIdToEventSpecDictionary.Add( newEventInstances[i].EventId , new List<ScheduleJson.EventInstanceObj>( new [] { newEventInstances[i] } ) );
                            }
                            else
                            {
                                _EventIdToEventSpecDictionary[newEventInstances[i].EventId].Add( newEventInstances[i] );
                            }
                    }
    
                    // Saves the whole schedule on every call; with no argument SaveData uses
                    // _CurrentlyLoadedSchedule.
                    ScheduleJson.SaveData();
                
                    //set up timers if so desired (queued events pass false, and events scheduled before Start get theirs from Start)
                    if ( addTimer && _IsStarted )
                    {
                        foreach ( ScheduleJson.EventInstanceObj newEventInstance in newEventInstances )
                        {
                            AddTimer( newEventInstance );
                        }
                    }
                }
                else // will queue this up to save as soon as initialize is ready (only to be called automatcially by EventScheduler constructor)
                {
                   _QueuedEventsToSchedule.Add(eventSpecData);
                   LogIfEnabled("ScheduleController.ScheduleEvents: EventId: " + eventSpecData.EventId + " Was Queued!");
                }
            }
       }


        /// <summary>
        /// Removes a single event instance from the schedule (that is not yet raised)
        /// Must already be initialized!!
        /// </summary>
        public static void RemoveScheduledEventByInstanceId(string instanceId)
       {
            lock ( _ScheduleLock )
            {
                // Leaves the instance in the per-EventId lists, which RemoveAllEventsByEventId does not
                // read.
                _CurrentlyLoadedSchedule.Events.RemoveAll( e => e.InstanceId == instanceId );
                _EventInstanceIdToEventSpecDictionary.Remove( instanceId );
                ScheduleJson.SaveData();
            }
       }
       
       
       /// <summary>
       /// This method will remove any events that have this event id,
       /// Optimally should be used for repeated events so that all repeatances can be removed using 1 call instead of X calls
       /// Must already be initialized!!
       /// </summary>
       public static void RemoveAllEventsByEventId(string eventId)
       {
            lock ( _ScheduleLock )
            {
                // Taken from the schedule itself, which also holds the events loaded from disk that
                // the lookup maps never got.
                List<ScheduleJson.EventInstanceObj> allScheduledEvents = GetAllScheduledEventsForEventId(eventId);
            
                for ( int i = 0; i < allScheduledEvents.Count; i++ )
                {
                    // Any timers already running for these instances stay active; OnEventTimer then
                    // finds no match and does nothing.
                    _CurrentlyLoadedSchedule.Events.Remove( allScheduledEvents[i] );
                    _EventInstanceIdToEventSpecDictionary.Remove( allScheduledEvents[i].InstanceId  );
                }
                _EventIdToEventSpecDictionary.Remove( eventId );
                ScheduleJson.SaveData();
            }
       }
       
       
       /// <summary>
       /// Removes all events that are on schedule from future execution
       /// Must already be initialized!!
       /// </summary>
       public static void RemoveAllEvents()
       {
            if ( _IsInitialized )
            {
                lock ( _ScheduleLock )
                {
                    // Replaces the schedule object, so lists returned earlier by GetAllScheduledEvents
                    // no longer reflect it.
                    _CurrentlyLoadedSchedule = new ScheduleJson();
                    _EventInstanceIdToEventSpecDictionary.Clear();
                    _EventIdToEventSpecDictionary.Clear();
                    ScheduleJson.SaveData();
                }
            }
            else
            {
                _RemoveAllEvents = true;  // will be handled in Init
            }
       }
       
       
       /// <summary>
       /// Returns all the currently scheduled events
       /// </summary>
       public static List<ScheduleJson.EventInstanceObj> GetAllScheduledEvents()
       {
            // Returns the live list, not a copy; changes by the caller alter what is saved and
            // fired.
            return _CurrentlyLoadedSchedule.Events;
       }
       
       /// <summary>
       /// Returns all the currently scheduled events for a provided eventId 
       /// </summary>
       public static List<ScheduleJson.EventInstanceObj> GetAllScheduledEventsForEventId(string eventId)
       {   
           lock ( _ScheduleLock )
           {
               return _CurrentlyLoadedSchedule.Events.Where(e => e.EventId == eventId).ToList();   
           }
       }
       
       // If logging is on, log the statement, if disabled nothing happens
       public static void LogIfEnabled( string log )
       {
            if ( _LoggingEnabled )
            {
                Debug.Log( log );
            }
       }
       
       public static void SetLoggingEnabled( bool enableLogging )
       {
            _LoggingEnabled = enableLogging;
       }

       
       /// <summary>
       /// Fires off events that are past due for some reason (probably due to being closed on disk when previously scheduled to fire
       /// Must already be initialized!!
       /// </summary>
       private static void FirePendingEvents()
       {
            for ( int i = 0; i < _CurrentlyLoadedSchedule.Events.Count; i++ )
            {
                // Compares against local time, since the stored times have no time zone.
                if ( _CurrentlyLoadedSchedule.Events[i].Time <= DateTime.Now )
                {
                    RaiseScheduledEvent( _CurrentlyLoadedSchedule.Events[i] );      
                    // RaiseScheduledEvent removes this entry from Events, so the index steps back
                    // to revisit the item that shifted into this slot.
                    i--;
                }
             } 
        }


       /// <summary>
       /// Raises a scheduled event to all listeners
       /// Must already be initialized!!
       /// </summary>
       private static void RaiseScheduledEvent( ScheduleJson.EventInstanceObj eventData )
       {
            LogIfEnabled("ScheduleController.RaiseScheduledEvent: " + eventData.InstanceId ); 
            
            if ( OnScheduledEvent != null )
            {
                // Listeners run before removal, so they still see the instance in the schedule; an
                // exception here skips the removal.
                OnScheduledEvent( eventData );
            }
            
            // Each instance fires once and is then dropped and saved, which is why repeats are
            // stored as separate instances.
            RemoveScheduledEventByInstanceId( eventData.InstanceId );
       }
       
       
        /// <summary>
        /// Sets up any events that are currently scheduled in the future after their expiration time to fire.
        /// Must already be initialized!!
        /// </summary>
        private static void SetUpEventTimers()
        {
            // Any instance already past due gets raised inside AddTimer and removed, which shifts
            // the list under this loop and can skip the next entry.
            for ( int i = 0; i < _CurrentlyLoadedSchedule.Events.Count; i++ )
            {
                   AddTimer( _CurrentlyLoadedSchedule.Events[i] );
            }
        }
        
        
        /// <summary>
        /// Set up C# event timer to raise the event at the scheduled time
        /// Must already be initialized!!
        /// </summary>
        private static void AddTimer( ScheduleJson.EventInstanceObj eventData )
        {
            // A delay of more than about 49.7 days (0xfffffffe ms, the most a Timer due time takes)
            // gets no timer: the instance stays in the schedule for a later run's Start to arm or fire.
            var msUntilEvent = (long)eventData.Time.Subtract(DateTime.Now).TotalMilliseconds;
            if ( msUntilEvent > 0 && msUntilEvent <= 0xfffffffe )
            {            
                LogIfEnabled("ScheduleController.AddTimer: " + eventData.InstanceId );         
                // Period -1 makes a one-shot timer. The callback runs on a thread-pool thread, so
                // listeners are not on Unity's main thread; it takes _ScheduleLock before it reads or
                // changes the schedule.
                Timer eventTimer = new Timer(new TimerCallback(OnEventTimer), eventData.InstanceId, msUntilEvent, -1 );      
                // Keeping the Timer referenced stops it being garbage collected before it fires;
                // entries are never removed from this list.
                _ActiveTimers.Add( eventTimer );
            }
            else if ( msUntilEvent <= 0 )
            {
                // An instance with zero or negative delay fires at once rather than getting a
                // timer.
                RaiseScheduledEvent(eventData);
            }
        }
       
       
        /// <summary>
        /// Schedules all currently queued up events with previous calls to schedule event from when Scheduler was not initialized.
        /// Must already be initialized!!
        /// </summary>
        private static void ScheduleQueuedEvents()
        {
            for ( int i = 0; i < _QueuedEventsToSchedule.Count; i++ )
            {
                ScheduleEvents (_QueuedEventsToSchedule[i], false);
            }
            _QueuedEventsToSchedule.Clear();
        }
       
       
        /// <summary>
        /// When any timer has expired, find the matching event, raise it, and remove from schedule.
        /// Must already be initialized!!
        /// </summary>
        private static void OnEventTimer(object instanceId)
        {
            lock ( _ScheduleLock )
            {
                for ( int i = 0; i < _CurrentlyLoadedSchedule.Events.Count; i++ )
                {
                    // Matching by id means a removed or replaced instance raises nothing when its
                    // timer goes off.
                    if ( _CurrentlyLoadedSchedule.Events[i].InstanceId == (string)instanceId )
                    {
                        RaiseScheduledEvent( _CurrentlyLoadedSchedule.Events[i] );    
                        break;
                    }
                }
            }
        }
    } // End of Class    
} // End of namespace
