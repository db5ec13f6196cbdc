/*
 * Sends scenario save, load, delete and list requests to the engine and keeps the latest scenario
 * list it returns. The nested delegate subscribes to the list callback when the static fields are
 * initialized. Each reply replaces _scenarioList and then fires ScenarioListUpdated, so
 * ScenarioNames shows only the last reply.
 */
using System;
using UnityEngine;

using Cyvavio.DriveEngine.ExternalInterface;

public class ScenarioService
{
    public static Action ScenarioListUpdated;

    public ScenarioService()
    {
    }

    public static void RefreshScenarioList()
    {
        _delegate.RefreshScenarioList();
    }

    public static string[] ScenarioNames
    {
        get { return _scenarioList.filenames; }
    }


    public static void SaveScenario(string filename)
    {
        ToEngineMessage message = new ToEngineMessage();
        message.saveScenario = new SaveScenario(filename);
        ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    }

    public static void LoadScenario(string filename)
    {
        ToEngineMessage message = new ToEngineMessage();
        message.loadScenario = new LoadScenario(filename);
        ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    }

    public static void DeleteScenario(string filename)
    {
        ToEngineMessage message = new ToEngineMessage();
        message.deleteScenario = new DeleteScenario(filename);
        ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    }


    /// <summary>
    /// Starts as an empty list, so ScenarioNames returns an empty array before any reply arrives.
    /// </summary>
    private static ScenarioList _scenarioList = new ScenarioList(new string[0]);
    private static ScenarioDelegate _delegate = new ScenarioDelegate();


    private class ScenarioDelegate
    {

        public ScenarioDelegate()
        {
            // This runs once, when _delegate is created by the static initializer, so refreshes
            // reuse this single subscription.
            ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.updateGameScenarioListCallback, this, HandleUpdateGameScenarioListCallback);
        }

        public void HandleUpdateGameScenarioListCallback(FromEngineMessage message)
        {
            ScenarioService._scenarioList = message.updateGameScenarioListCallback;
            // The list is stored before the action is invoked so handlers read the new names. The
            // action is called without a null check, so it must be assigned before any reply
            // arrives.
            ScenarioListUpdated();
        }

        public void RefreshScenarioList()
        {
            ToEngineMessage message = new ToEngineMessage();
            message.requestScenarioList = new CLAD.Void();
            ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
        }
    }
}
