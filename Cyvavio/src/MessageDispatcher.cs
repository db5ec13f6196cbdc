using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Queues outgoing messages until a subclass's Update sends them, and routes incoming messages to
/// subscribers by tag.
/// </summary>
public class MessageDispatcher<MessageType, OutMessageType, TagType> where MessageType : new()
{
    public delegate void ReceiveMessageDelegate(MessageType message);

    public delegate TagType TagForMessageDelegate(MessageType message);
    /// <summary>
    /// Static per closed generic type. It must be set before DispatchMessage runs, or dispatch
    /// throws.
    /// </summary>
    public static TagForMessageDelegate TagForMessage;

    protected List<OutMessageType> _messages = new List<OutMessageType>();

    /// <summary>
    /// Two entries are equal when they share the owner reference and the delegate. List.Contains
    /// uses this through IEquatable.
    /// </summary>
    private class CallbackTuple : System.IEquatable<CallbackTuple>
    {
      public object parent;
      public ReceiveMessageDelegate callback;

      public CallbackTuple(object p, ReceiveMessageDelegate c)
      {
        parent = p;
        callback = c;
      }

      public bool Equals(CallbackTuple other)
      {
        if (other == null)
          return false;

        return (parent == other.parent && callback == other.callback);
      }
    }

    private Dictionary<TagType, List<CallbackTuple>> _callbacks =
      new Dictionary<TagType, List<CallbackTuple>>();

    public MessageDispatcher()
    {
    }

    public virtual void Update()
    {
    }

    public void SendMessage(OutMessageType msg)
    {
        _messages.Add(msg);
    }

    /// <summary>
    /// Subscribe to messages with a given tag
    /// </summary>
    /// <param name="tag">tag</param>
    /// <param name="o">owner of the callback</param>
    /// <param name="callback">callback</param>
    public void Subscribe(TagType tag, object o, ReceiveMessageDelegate callback)
    {
      if (!_callbacks.ContainsKey(tag))
      {
        _callbacks[tag] = new List<CallbackTuple>();
      }

      CallbackTuple tuple = new CallbackTuple(o, callback);
      if (_callbacks[tag].Contains(tuple))
      {
        // The duplicate is still added below, so that callback runs once per copy.
        DAS.Error("MessageDispatcher.Subscribe", "You are duplicating an existing subscription - probably not what you want!");
      }

      _callbacks[tag].Add(tuple);
    }

    /// <summary>
    /// Unsubscribe from messages with a given tag only for given object
    /// </summary>
    /// <param name="tag">tag</param>
    /// <param name="o">owner of the callback</param>
    public void Unsubscribe(TagType tag, object o)
    {
      if (_callbacks.ContainsKey(tag))
      {
        // Removes every callback of this owner for the tag, not just one.
        _callbacks[tag].RemoveAll(tuple => tuple.parent == o);
      }
    }

    /// <summary>
    /// Unsubscribe from all messages
    /// </summary>
    public void UnsubscribeAll()
    {
        _callbacks.Clear();
    }

    /// <summary>
    /// Unsubscribe from all messages only for given object
    /// This is expected to be called from _onDestroy for a gameObject.
    /// </summary>
    /// <param name="o">owner of the callback</param>
    public void UnsubscribeAll(object o)
    {
      // Emptied lists stay in the dictionary under their tags.
      var listSnapshot = _callbacks.Values.ToList();
      for (int i = 0; i < listSnapshot.Count; ++i)
      {
        List<CallbackTuple> list = listSnapshot[i];
        list.RemoveAll(tuple => tuple.parent == o);
      }
    }

    /// <summary>
    /// Notify those subscribed to the message tag of the passed in message.
    /// </summary>
    /// <param name="message"></param>
    protected void DispatchMessage(MessageType message)
    {
      var tag = TagForMessage(message);

      if (_callbacks.ContainsKey(tag))
      {
          List<CallbackTuple> list = _callbacks[tag].ToList();
          // The list is copied first, so callbacks subscribed or unsubscribed during dispatch leave
          // this message's callers as they were.
          var length = list.Count;
          for (int i = 0; i < length; i++)
          {
            CallbackTuple tuple = list[i];
            tuple.callback(message);
          }
      }
    }
}
