/*
 * Keeps the client's copy of quest notices and rules in step with the engine and sends quest
 * requests to it. Initialize subscribes two handlers on the shared dispatcher. Each incoming
 * update replaces the matching list entirely and then raises its change event, so listeners read
 * the lists after the event. Each Send method builds a ToEngineMessage with one member filled and
 * hands it to the same dispatcher.
 */
using System;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;

public class QuestService : Cyvavio.IService
{
  // notices changed event
  public event Action OnNoticesChanged;
  // rules changed event
  public event Action OnRulesChanged;

  // notices and rules
  public readonly List<QuestNotice> AvailableNotices = new List<QuestNotice>();
  /// <summary>
  /// Only the list references are fixed. The handlers clear and refill the contents on every
  /// update.
  /// </summary>
  public readonly List<QuestRule> AvailableRules = new List<QuestRule>();

  /// <summary>
  /// Until this runs, neither handler is subscribed and both lists stay empty.
  /// </summary>
  public void Initialize()
  {
    // take note of anything in the external interface namespace we care about and hook it up
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.questNoticesUpdated, this, HandleQuestNoticesUpdated);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.questRulesUpdated, this, HandleQuestRulesUpdated);
  }

  // messages to engine

  public void SendConsumeQuestNotice(string target, string noticeKey)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.consumeQuestNotice = new ConsumeQuestNotice(target, noticeKey);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void SendFireEvent(string eventName)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.fireEvent = new FireEvent(eventName);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// force is passed through to the engine request unchanged.
  /// </summary>
  public void SendRequestQuestNotices(bool force=false)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestQuestNotices = new RequestQuestNotices(force);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void SendRequestQuestRules(bool force=false)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.requestQuestRules = new RequestQuestRules(force);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // messages from engine

  private void HandleQuestNoticesUpdated(FromEngineMessage message)
  {
    // Clearing first means an update with no notices leaves the list empty rather than keeping old
    // entries.
    AvailableNotices.Clear();
    QuestNoticesUpdated data = message.questNoticesUpdated;
    for (int i = 0; i < data.notices.Length; ++i)
    {
      AvailableNotices.Add(data.notices[i]);
    }
    DAS.Debug("QuestService", "HandleQuestNoticesUpdated");
    // The null check skips raising the event when nobody has subscribed.
    if (OnNoticesChanged != null)
    {
      OnNoticesChanged();
    }
  }

  private void HandleQuestRulesUpdated(FromEngineMessage message)
  {
    AvailableRules.Clear();
    QuestRulesUpdated data = message.questRulesUpdated;
    for (int i = 0; i < data.rules.Length; ++i)
    {
      AvailableRules.Add(data.rules[i]);
    }
    DAS.Debug("QuestService", "HandleQuestRulesUpdated");
    if (OnRulesChanged != null)
    {
      OnRulesChanged();
    }
  }
}
