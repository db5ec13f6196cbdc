/*
 * Tests that a Mecanim sequence component fires animator triggers, each after its own delay, once
 * its chosen Unity event happens. Each test builds the component on an inactive object, so its
 * items can be added before activation runs anything. A Recorder on the animator logs each state
 * entered, and the frame loop advances time to check which triggers fired and in what order.
 */
using Cyvavio.Core.Animations.Mecanim;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class MecanimTests : PlayerTest
    {
        /// <summary>
        /// Keeps each entered state's fullPathHash in arrival order, so tests compare it with
        /// Animator.StringToHash of the trigger names.
        /// </summary>
        class Recorder : StateMachineBehaviour
        {
            public readonly System.Collections.Generic.List<int> Entered = new System.Collections.Generic.List<int>();
            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { Entered.Add(stateInfo.fullPathHash); }
        }

        // A sequence on an inactive object whose animator records the states it enters.
        static MecanimSequenceComponent InactiveSequence(out Animator animator, out Recorder recorder)
        {
            var go = new GameObject("seq");
            // Deactivated first so the component's OnEnable cannot run before the test has filled
            // SequenceObjs.
            go.SetActive(false);
            animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController();
            recorder = ScriptableObject.CreateInstance<Recorder>();
            animator.AddBehaviour(recorder);
            return go.AddComponent<MecanimSequenceComponent>();
        }

        [Fact]
        public void SequenceFiresEachTriggerOnceAfterItsDelay()
        {
            var seq = InactiveSequence(out var animator, out var recorder);
            seq.SequenceObjs.Add(new MecanimSequenceComponent.SequenceObj { AnimatorTarget = animator, DelayInSeconds = 0f, TriggerToFire = "In" });
            seq.SequenceObjs.Add(new MecanimSequenceComponent.SequenceObj { AnimatorTarget = animator, DelayInSeconds = 1f, TriggerToFire = "Out" });
            seq.gameObject.SetActive(true); // OnEnable starts the sequence

            FrameLoop.Step();
            Assert.Equal(new[] { Animator.StringToHash("In") }, recorder.Entered);
            // Forty more frames are expected to pass Out's 1 s delay, and In must not be recorded
            // a second time.
            FrameLoop.Run(40);
            Assert.Equal(new[] { Animator.StringToHash("In"), Animator.StringToHash("Out") }, recorder.Entered);
            Assert.True(seq.SequenceObjs[1].BeenTriggered);
        }

        [Fact]
        public void SequenceStartedByDisablingFiresWhileTheComponentIsDisabled()
        {
            var seq = InactiveSequence(out var animator, out var recorder);
            seq.UnityEvent = MecanimSequenceComponent.UnityEvents.Disabled;
            seq.SequenceObjs.Add(new MecanimSequenceComponent.SequenceObj { AnimatorTarget = animator, DelayInSeconds = 0.5f, TriggerToFire = "Out" });
            seq.gameObject.SetActive(true);
            // With UnityEvent set to Disabled, activating the object starts nothing, so no state
            // is entered.
            FrameLoop.Run(30);
            Assert.Empty(recorder.Entered);

            seq.enabled = false; // OnDisable starts the sequence
            // Out's 0.5 s delay has to elapse even though the component is now disabled.
            FrameLoop.Run(30);
            Assert.Equal(new[] { Animator.StringToHash("Out") }, recorder.Entered);
        }
    }
}
