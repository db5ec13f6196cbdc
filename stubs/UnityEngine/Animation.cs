// Stand-in for Unity's engine: Animator and StateMachineBehaviour. No animation is evaluated: the Animator keeps
// its parameters, and a trigger or Play enters the state that it names, calling that state's behaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public int nameHash { get { return Animator.StringToHash(name); } }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_hash;
        internal float m_time;
        internal float m_length;
        public int fullPathHash { get { return m_hash; } }
        /// <summary>
        /// fullPathHash equals shortNameHash in this stub. In Unity the full path includes the
        /// layer name, so the two hashes differ.
        /// </summary>
        public int shortNameHash { get { return m_hash; } }
        public int nameHash { get { return m_hash; } }
        public float normalizedTime { get { return m_length <= 0 ? 1f : m_time / m_length; } }
        public float length { get { return m_length; } }
        public float speed { get { return 1f; } }
        public bool loop { get { return false; } }
        public int tagHash { get { return 0; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_hash || Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == m_hash; }
        public bool IsTag(string tag) { return false; }
    }

    public struct AnimatorClipInfo { public AnimationClip clip { get; set; } public float weight { get; set; } }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        readonly HashSet<int> m_triggers = new HashSet<int>();
        readonly List<StateMachineBehaviour> m_behaviours = new List<StateMachineBehaviour>();
        AnimatorStateInfo m_state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool isInitialized { get { return runtimeAnimatorController != null; } }
        public int layerCount { get { return 1; } }
        public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
        public int parameterCount { get { return parameters.Length; } }
        public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }

        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (var c in name ?? "") h = (h ^ c) * 16777619; return h; } }

        public void SetFloat(string name, float value) { m_floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return m_ints.TryGetValue(id, out v) ? v : 0; }
        public void SetBool(string name, bool value) { m_bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return m_bools.TryGetValue(id, out v) && v; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// In Unity a trigger only feeds the controller's transitions at the next update. Here it
        /// at once enters a state whose hash is the trigger's, running exit and enter behaviours,
        /// and it stays set until ResetTrigger.
        /// </summary>
        public void SetTrigger(int id) { m_triggers.Add(id); EnterState(id, 0f); }
        public void ResetTrigger(string name) { m_triggers.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_triggers.Remove(id); }
        public bool IsTriggerSet(int id) { return m_triggers.Contains(id); }

        public void Play(string stateName) { Play(StringToHash(stateName.Substring(stateName.LastIndexOf('.') + 1)), -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName.Substring(stateName.LastIndexOf('.') + 1)), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        /// <summary>
        /// The state is entered at once and the layer is ignored. Unity switches state and calls
        /// OnStateEnter during its next evaluation.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { EnterState(stateNameHash, normalizedTime); }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
        public void CrossFade(int stateHash, float transitionDuration) { Play(stateHash); }
        public void Rebind() { m_state = new AnimatorStateInfo(); }
        public void Update(float deltaTime) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return m_state; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public bool IsInTransition(int layerIndex) { return false; }
        public bool HasState(int layerIndex, int stateID) { return true; }
        /// <summary>
        /// Any layer name gives 0 here, while Unity returns -1 for a layer that does not exist.
        /// </summary>
        public int GetLayerIndex(string layerName) { return 0; }
        public string GetLayerName(int layerIndex) { return "Base Layer"; }
        public float GetLayerWeight(int layerIndex) { return 1f; }
        public void SetLayerWeight(int layerIndex, float weight) { }

        /// <summary>The state machine behaviours of the controller (a test or prefab adds them).</summary>
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return m_behaviours.OfType<T>().ToArray(); }
        public void AddBehaviour(StateMachineBehaviour b) { m_behaviours.Add(b); }

        void EnterState(int hash, float normalizedTime)
        {
            var old = m_state;
            if (old.m_hash != 0) foreach (var b in m_behaviours.ToArray()) b.OnStateExit(this, old, 0);
            // With length 0, normalizedTime reads 1 right away and never advances, since Update
            // does nothing. In Unity it counts up from the start time as the state plays.
            m_state = new AnimatorStateInfo { m_hash = hash, m_length = 0f, m_time = normalizedTime };
            foreach (var b in m_behaviours.ToArray()) b.OnStateEnter(this, m_state, 0);
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool playAutomatically { get; set; } = true;
        public bool Play() { isPlaying = clip != null; return isPlaying; }
        /// <summary>
        /// Returns true for any name, even with no clip, whereas Unity returns false when there is
        /// no animation of that name.
        /// </summary>
        public bool Play(string animation) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
        public bool IsPlaying(string name) { return isPlaying; }
    }
}
