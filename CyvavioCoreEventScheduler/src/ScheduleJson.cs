using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


namespace Cyvavio.Core.EventScheduler
{
  [Serializable]
  public class ScheduleJson
  
  {

    /// <summary>
    /// Each instance is one firing; a repeating spec is expanded into many instances here rather
    /// than stored as a rule.
    /// </summary>
    public List<EventInstanceObj> Events = new List<EventInstanceObj>();

    
    //new class EventSpecObj
    [Serializable]
    public class EventSpecObj
    {
      public string EventId  = string.Empty;
      public EventDateObj StartTimeObj = null;
      public EventDateObj EndTimeObj   = null;
      public bool Repeat               = false;
      public float FrequencyInHours    = 0;
      
      public DateTime StartTime {
          get {
            // Rebuilt from the stored parts with DateTimeKind Unspecified and whole seconds only,
            // since the split form drops milliseconds.
            DateTime dateTime= new DateTime( StartTimeObj.Year, StartTimeObj.Month, StartTimeObj.Day );
            return dateTime.Date + new TimeSpan( StartTimeObj.Hour, StartTimeObj.Minute, StartTimeObj.Second );
          }
          set {
            StartTimeObj = new EventDateObj( value );
          }
       }
      
      
      /// Specifying an event end time is optional, so EndTimeObj will be null if not specified
      public DateTime EndTime {
          get {
            DateTime dateTime= new DateTime( EndTimeObj.Year, EndTimeObj.Month, EndTimeObj.Day );
            return dateTime.Date + new TimeSpan( EndTimeObj.Hour, EndTimeObj.Minute, EndTimeObj.Second );
          }
          set {
            EndTimeObj = new EventDateObj( value );
          } 
       }

    } // end expanded class EventSpecObj


    /// <summary>
    /// Temporary unity workaround for native json serialization of DataTime and Timespans
    /// </summary>
    [Serializable]
    public class EventDateObj
     {
          public int Year     = 0;
          public int Month    = 0;
          public int Day      = 0;
          public int Hour     = 0;
          public int Minute   = 0; 
          public int    Second = 0;
          
          /// <summary>
          /// Stores only the calendar fields down to seconds, so a round trip through JSON loses
          /// any fraction of a second and the DateTime kind.
          /// </summary>
          public EventDateObj( DateTime dateTimeData )
          {
            Year   = dateTimeData.Year;
            Month  = dateTimeData.Month;
            Day    = dateTimeData.Day;
            Hour   = dateTimeData.TimeOfDay.Hours;
            Minute = dateTimeData.TimeOfDay.Minutes;
            Second = dateTimeData.TimeOfDay.Seconds;
          }
    }
    
    
    
    //new class EventInstanceObj
    [Serializable]
    public class EventInstanceObj
    {      
      
      public string EventId  = string.Empty;
      public string InstanceId  = string.Empty;
      public EventDateObj TimeObj = null;
      
      public DateTime Time 
      {
          get 
          {
            DateTime dateTime = new DateTime(TimeObj.Year, TimeObj.Month, TimeObj.Day);
            return dateTime.Date + new TimeSpan(TimeObj.Hour, TimeObj.Minute, TimeObj.Second); 
          }
          set 
          { 
            TimeObj = new EventDateObj ( value );
          }
      }
    }
      
    public static ScheduleJson LoadData() 
    {
        string json;
            
        // Throws if the file is missing; Initialize writes an empty schedule first so that the
        // file exists before this runs.
        json = File.ReadAllText(ScheduleController.ScheduleFilePath);
        ScheduleJson data = JsonUtility.FromJson<ScheduleJson>(json);
            
        // JsonUtility.FromJson gives null for empty text, so an empty file still loads as an empty
        // schedule.
        if(data == null) 
        {
           data = new ScheduleJson();
        }
            
        return data;
        
    }
    
    public static void SaveData(ScheduleJson data = null) 
    {
    string json;
        
      // Save currently loaded schedule if data was not passed in
      if ( data == null )
      {
        // Falls back to the controller's live schedule, so saving before Initialize has loaded one
        // passes null to ToJson.
        data = ScheduleController.CurrentlyLoadedSchedule;
      }
    
      json = JsonUtility.ToJson(data, true);
      File.WriteAllText(ScheduleController.ScheduleFilePath, json);
    }
    
    public static List<EventInstanceObj> GenerateEventInstancesFromSpec(EventSpecObj eventSpecData)
    {
       List<EventInstanceObj> newEventInstances = new List<EventInstanceObj>();      
       int numEvents = 1;
       
       // If it is a repeated event, we don't want a single event, we need to figure out how many to generate
       if ( eventSpecData.Repeat )
       {
          // Reads EndTimeObj, so a repeating spec must have an end time or this throws.
          TimeSpan diff = eventSpecData.EndTime.Subtract(eventSpecData.StartTime);
          // Counts every period that starts before the end time: a 10 hour span at 3 hours gives
          // 4 instances at +0, +3, +6 and +9, a 9 hour span 3. A span shorter than one period gives
          // 1 instance, and a frequency of 0 makes the division infinite or NaN before the cast.
          numEvents = (int)Math.Ceiling(diff.TotalHours / eventSpecData.FrequencyInHours);
       }
       
       // Generate each repeated event 
       for ( int i = 0; i < numEvents; i++ )
       {
           EventInstanceObj newInstance    = new EventInstanceObj();
           newInstance.EventId             = eventSpecData.EventId;
           // Ids repeat if the same EventId is scheduled twice, and the controller's instance
           // dictionary then throws on Add.
           newInstance.InstanceId          = eventSpecData.EventId + "_" + i.ToString();
           newInstance.Time                = eventSpecData.StartTime.AddHours( i * eventSpecData.FrequencyInHours ); 
           newEventInstances.Add( newInstance );
       }
       
       return newEventInstances;      
    }

  }
}
