using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using Xunit;
using Meta = Cyvavio.DriveEngine.ExternalInterface.MetaGame;

// The Unity stand-in is one player with global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyvavio.Tests
{
    /// <summary>Each test starts on a fresh player: no objects, the clock at zero.</summary>
    public abstract class PlayerTest
    {
        protected PlayerTest()
        {
            FrameLoop.Reset();
            Resources.ClearCache();
        }

        /// <summary>A fresh run of the app for these static classes: collections empty, every other static field unset.</summary>
        protected static void FreshStatics(params System.Type[] types)
        {
            foreach (var t in types)
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    var ft = f.FieldType;
                    bool collection = ft.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(ft) && !ft.IsInterface;
                    f.SetValue(null, ft.IsValueType || collection ? System.Activator.CreateInstance(ft) : null);
                }
        }

        /// <summary>The services as the start makes them, one a frame, listening on this test's engine side:
        /// loaded as far as the last one the test uses.</summary>
        protected static void LoadServices(System.Func<object> lastNeeded)
        {
            var before = lastNeeded();
            DriveEngineContext.Initialize();
            DriveEngineContext.sInstance.LoadServices();
            Assert.True(FrameLoop.RunUntil(() => lastNeeded() != null && lastNeeded() != before, 100));
        }

        /// <summary>The services made as the app's start makes them, on a drive engine context, all loaded.</summary>
        protected static void InitializeServices()
        {
            var context = new GameObject("DriveEngineContext").AddComponent<MainThreadBehaviour>();
            var request = new LoadDataAsyncRequest();
            ApplicationServices.Initialize(context, request);
            Assert.True(FrameLoop.RunUntil(() => request.State == LoadDataAsyncRequest.States.Success, 100));
        }

        /// <summary>A file of its own for a test to hand the code.</summary>
        protected static string TempFile(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "cyvavio-tests", System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }
    }

    /// <summary>
    /// The app's dispatcher as the engine sees it: what the app queued for the engine, and the
    /// engine's replies handed in, packed and read back as its ReceiveMessages reads them.
    /// </summary>
    public class EngineSide : ExternalInterfaceMessageDispatcher
    {
        public List<ToEngineMessage> Sent { get { return _messages; } }

        public void Deliver(FromEngineMessage message)
        {
            var stream = new MemoryStream();
            message.Pack(stream);
            stream.Position = 0;
            var received = new FromEngineMessage();
            received.Unpack(stream);
            DispatchMessage(received);
        }
    }

    /// <summary>A test whose app dispatcher is the engine's side, put back after the test.</summary>
    public abstract class EngineTest : PlayerTest, System.IDisposable
    {
        readonly ExternalInterfaceMessageDispatcher _appDispatcher = ExternalInterfaceMessageDispatcher.Dispatcher;
        protected readonly EngineSide _engine = new EngineSide();

        protected EngineTest() { ExternalInterfaceMessageDispatcher.Dispatcher = _engine; }

        public void Dispose() { ExternalInterfaceMessageDispatcher.Dispatcher = _appDispatcher; }

        /// <summary>The engine's game types, as it answers the app's request: those given, then the other modes the
        /// app's mode list shows (time trial, king of the hill, takeover) where not given.</summary>
        protected void GameTypesFromTheEngine(params Meta.GameDefinition[] given)
        {
            GameType.RefreshGameTypes();
            var others = new[] { new Meta.GameDefinition(38, 1, "gameMode.timeTrial", "laps", new string[0], new[] { 3, 5 }),
                new Meta.GameDefinition(43, 2, "gameMode.kingOfTheHill", "points", new string[0], new[] { 50, 100 }),
                new Meta.GameDefinition(14, 2, "gameMode.takeover", "points", new string[0], new[] { 10, 20 }) }
                .Where(o => given.All(g => g.gameTypeId != o.gameTypeId));
            _engine.Deliver(new FromEngineMessage { updateGameTypes = new Meta.UpdateGameTypes(given.Concat(others).ToArray()) });
        }
    }
}
