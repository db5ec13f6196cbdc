using System.Collections.Generic; //List
using UnityEngine;

namespace Cyvavio.Core.Animations.Mecanim
{
    /// <summary>
    /// Fires each entry's trigger once, after its delay from the sequence start.
    /// </summary>
    public class MecanimSequenceComponent : MonoBehaviour
    {
        //******
        //USed to Fire Mecanim Animation Triggers in a Sequence.
        //******

        //******
        //Types
        //******

        //When to Start the Sequence
        public enum UnityEvents
        {
            Enabled,
            Disabled,
            /// <summary>
            /// With CodeStart, only a call to StartSequence begins the sequence.
            /// </summary>
            CodeStart,
        }

        public UnityEvents UnityEvent = UnityEvents.Enabled;    //Unity event that triggers the sequence animations
        public List<SequenceObj> SequenceObjs = new List<SequenceObj>();        //List of Sequenced GOs

        //Sequence objs data
        [System.Serializable]
        public class SequenceObj
        {
            public Animator AnimatorTarget = null;     //Animator to Fire the animation
            public float DelayInSeconds = 0f;      //time to wait before firing the animation
            public string TriggerToFire = null;      //Trigger Name on the animator to Fire
            public bool Foldout = false;

            //Read Only, DO NOT CHANGE
            public bool BeenTriggered = false;
        };

        //******
        //Variables
        //******
        private float _Timer = 0f;   //Sequence Timer
        private bool _StartSequence = false;     //Timer has started

        //When Enabled
        protected virtual void OnEnable()
        {
            if (UnityEvent == UnityEvents.Enabled)
            {
                StartSequence();
            }
        }

        //When Disabled
        protected virtual void OnDisable()
        {
            if (UnityEvent == UnityEvents.Disabled)
            {
                StartSequence();
                // Update does not run on a disabled component, so the sequence runs from a coroutine
                // until the component is enabled again (none can start on an inactive game object).
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(RunSequenceWhileDisabled());
                }
            }
        }

        //Sequence the Animations while disabled
        private System.Collections.IEnumerator RunSequenceWhileDisabled()
        {
            yield return null;
            while (!enabled)
            {
                Update();
                yield return null;
            }
        }

        //Sequence the Animations
        private void Update()
        {
            // Update only runs while the component is enabled; with the Disabled mode
            // RunSequenceWhileDisabled calls it after OnDisable.
            if (_StartSequence)
            {
                // Timer is never reset, so delays count from the first start and a restart resumes
                // the old time.
                _Timer += Time.deltaTime;       //Add time

                // Several entries whose delay has passed in the same frame all fire that frame, in
                // list order.
                for (int i = 0; i < SequenceObjs.Count; i++)
                {
                    // Each entry fires at most once, so a later StartSequence call never refires
                    // it since nothing resets BeenTriggered.
                    if (!SequenceObjs[i].BeenTriggered && _Timer >= SequenceObjs[i].DelayInSeconds)
                    {
                        // Needs a non-null AnimatorTarget and a trigger name that exists on its
                        // controller.
                        SequenceObjs[i].AnimatorTarget.SetTrigger(SequenceObjs[i].TriggerToFire);
                        SequenceObjs[i].BeenTriggered = true;

                        Debug.Log("MecanimSequenceComponent.Update: Set trigger[" + SequenceObjs[i].TriggerToFire + "] on animator[" + SequenceObjs[i].AnimatorTarget.runtimeAnimatorController.name + "] on game object[" + SequenceObjs[i].AnimatorTarget.gameObject.name + "]"); 
                    }
                }
            }
        }

        //Start the sequence
        public virtual void StartSequence()
        {
            // Calling this again while running has no further effect.
            _StartSequence = true;
        }

    }   //MecanimSequenceComponent
}   //Cyvavio.Core.Animations.Mecanim
