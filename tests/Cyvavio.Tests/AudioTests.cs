/*
 * Tests that the app's audio calls reach the test engine as queued audio messages and that
 * callbacks the engine sends back reach the handler given when the event was posted. Each test
 * reads the queue through the Audio property, which keeps only the audio messages from everything
 * sent to the engine. The constructor calls FreshStatics on UnityAudioClient before every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvavio.Audio;
using Cyvavio.AudioEngine.Multiplexer;
using Cyvavio.AudioMetaData;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.AudioMetaData.GameParameter;
using Cyvavio.AudioMetaData.GameState;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class AudioTests : EngineTest
    {
        // What the app queued for the engine's audio.
        List<AudioMessageUnion> Audio
        {
            // Messages of any other tag are dropped here, so Assert.Single below counts only audio
            // traffic.
            get { return _engine.Sent.Where(m => m.GetTag() == ToEngineMessage.Tag.audioMessageUnion).Select(m => m.audioMessageUnion).ToList(); }
        }

        public AudioTests()
        {
            // xUnit builds a new instance for every fact, so this runs once before each test.
            FreshStatics(typeof(UnityAudioClient));
        }

        [Fact]
        public void ButtonSoundGoesToTheEngineAsAnEventOnTheUIObject()
        {
            AudioController.PostUIButtonAudioEvent(AudioController.UIButtonAudioEvent.SelectPrimary);
            // The Single assertion below only holds if posting None queues nothing.
            AudioController.PostUIButtonAudioEvent(AudioController.UIButtonAudioEvent.None);

            var post = Assert.Single(Audio).postAudioEvent;
            Assert.Equal(GenericEvent.Play__Sfx_Ui__Selectprimary, post.audioEvent);
            Assert.Equal(GameObjectType.UI, post.gameObject);
            Assert.Equal(AudioCallbackFlag.EventNone, post.callbackFlag);
        }

        [Fact]
        public void EngineCallbacksReachTheEventsHandlerUntilItCompletes()
        {
            var got = new List<AudioCallbackInfo.Tag>();
            // The returned play id is sent to the engine as the callback id, and the engine's
            // replies carry it back.
            ushort playId = GameAudioClient.PostAudioEvent(GenericEvent.Play__Vo__Pa_Onboarding_Complete_01, GameObjectType.UI,
                AudioCallbackFlag.EventDuration | AudioCallbackFlag.EventComplete, info => got.Add(info.GetTag()));
            Assert.Equal(playId, Assert.Single(Audio).postAudioEvent.callbackId);

            var duration = new AudioCallbackInfo();
            duration.callbackDuration = new AudioCallbackDuration(2.5f, 2.5f, 9, false);
            var complete = new AudioCallbackInfo();
            complete.callbackComplete = new AudioCallbackComplete(GenericEvent.Play__Vo__Pa_Onboarding_Complete_01);
            _engine.Deliver(new FromEngineMessage { audioCallback = new AudioCallback(playId, duration) });
            _engine.Deliver(new FromEngineMessage { audioCallback = new AudioCallback(playId, complete) });
            // The complete callback is delivered twice, yet the handler records it only once, so
            // the handler no longer receives callbacks after completion.
            _engine.Deliver(new FromEngineMessage { audioCallback = new AudioCallback(playId, complete) });

            Assert.Equal(new[] { AudioCallbackInfo.Tag.callbackDuration, AudioCallbackInfo.Tag.callbackComplete }, got);
        }

        [Fact]
        public void StoredVolumesGoToTheEngineWhenTheAppStarts()
        {
            // Music is stored as 40 and the other three keys are removed, so those three must be
            // sent at 100.
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.AudioVolumeMusic, 40);
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.AudioVolumeSfx);
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.AudioVolumeVoice);
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.AudioVolumeThrottle);

            GameAudioClient.OnApplicationStarted();

            var posted = Audio.Select(a => a.postAudioParameter).ToList();
            // The engine receives one parameter per volume, in this order, with the values music,
            // sfx, voice and throttle.
            Assert.Equal(new[] { ParameterType.Volume_Music, ParameterType.Volume_Sfx, ParameterType.Volume_Voice, ParameterType.Car_Throttlevolume },
                posted.Select(p => p.parameter));
            Assert.Equal(new[] { 40f, 100f, 100f, 100f }, posted.Select(p => p.parameterValue));
            // The stored value is also kept on the client after start-up.
            Assert.Equal(40, GameAudioClient.VolumeMusic);
        }
    }
}
