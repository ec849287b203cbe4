// Stand-in for UnityEngine's Animator (the Unity engine cannot run here): no poses, only state time.
// Derives from MonoBehaviour internally so the frame loop calls its LateUpdate (Unity advances animators
// after Update, before LateUpdate scripts); it advances only while enabled and active.
//
// View fields (stand-ins for the controller asset), parallel arrays by state:
//   states               = ["Take 001"]   state names; states[0] is the default state
//   clipLengths          = [1.0]          seconds of each state's clip (missing/<=0 → 1)
//   stateSpeedParameters = [SingSpeed]    float parameter multiplying the state's speed ("" = none)
//   parameterNames       = [SingSpeed]    initial parameter values (floats; bools 0/1; ints)
//   parameterValues      = [1]
// Rule: each frame normalizedTime += speed × (state's speed parameter, 1 if none or never set) × deltaTime / clipLength.
// Play(state) restarts normalizedTime at 0 (or the given normalizedTime); time is not clamped (may go below 0
// or above 1). With no `states` listed, any state name is accepted (clip length 1, no speed parameter).
// Disabling the Animator freezes its state (kept on re-enable).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : MonoBehaviour
    {
        public string[] states = new string[0];
        public float[] clipLengths = new float[0];
        public string[] stateSpeedParameters = new string[0];
        public string[] parameterNames = new string[0];
        public float[] parameterValues = new float[0];

        public RuntimeAnimatorController runtimeAnimatorController;
        public Avatar avatar;
        public bool applyRootMotion;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
        public AnimatorCullingMode cullingMode = AnimatorCullingMode.AlwaysAnimate;
        public bool keepAnimatorStateOnDisable = true;

        [SerializeField] float m_Speed = 1f;

        /// <summary>Playback speed multiplier of the whole Animator (may be negative).</summary>
        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        // runtime
        Dictionary<string, float> m_Params;
        HashSet<string> m_Triggers;
        string m_State;
        float m_NormalizedTime;
        bool m_Started;

        void EnsureInit()
        {
            if (m_Params != null) return;
            m_Params = new Dictionary<string, float>();
            m_Triggers = new HashSet<string>();
            if (parameterNames != null)
                for (int i = 0; i < parameterNames.Length; i++)
                    m_Params[parameterNames[i]] = (parameterValues != null && i < parameterValues.Length) ? parameterValues[i] : 0f;
            if (!m_Started)
            {
                m_Started = true;
                m_State = (states != null && states.Length > 0) ? states[0] : string.Empty;
                m_NormalizedTime = 0f;
            }
        }

        int StateIndex(string name)
        {
            if (states == null) return -1;
            for (int i = 0; i < states.Length; i++) if (states[i] == name) return i;
            return -1;
        }

        float ClipLength(string state)
        {
            int i = StateIndex(state);
            if (i >= 0 && clipLengths != null && i < clipLengths.Length && clipLengths[i] > 0f) return clipLengths[i];
            return 1f;
        }

        float StateSpeedMultiplier(string state)
        {
            int i = StateIndex(state);
            if (i < 0 || stateSpeedParameters == null || i >= stateSpeedParameters.Length) return 1f;
            string p = stateSpeedParameters[i];
            if (string.IsNullOrEmpty(p)) return 1f;
            float v;
            return m_Params.TryGetValue(p, out v) ? v : 1f;
        }

        bool KnownState(string name)
        {
            if (states == null || states.Length == 0) return true;
            if (StateIndex(name) >= 0) return true;
            // Unity also accepts "Layer.State"
            int dot = name == null ? -1 : name.LastIndexOf('.');
            return dot >= 0 && StateIndex(name.Substring(dot + 1)) >= 0;
        }

        string ShortName(string name)
        {
            if (StateIndex(name) >= 0) return name;
            int dot = name.LastIndexOf('.');
            return dot >= 0 ? name.Substring(dot + 1) : name;
        }

        /// <summary>Advances the current state's time by one frame (called by the frame loop while enabled and active).</summary>
        void LateUpdate()
        {
            EnsureInit();
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            m_NormalizedTime += m_Speed * StateSpeedMultiplier(m_State) * dt / ClipLength(m_State);
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        /// <summary>Switches to stateName and sets its normalizedTime (0 unless given).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            EnsureInit();
            if (stateName == null || !KnownState(stateName))
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            m_State = ShortName(stateName);
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f)
        {
            Play(stateName, layer, 0f);
            m_NormalizedTime = fixedTime / ClipLength(m_State);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer, 0f); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, normalizedTimeOffset); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { Play(stateName, -1, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureInit();
            float mult = StateSpeedMultiplier(m_State);
            return new AnimatorStateInfo(m_State ?? string.Empty, m_NormalizedTime, ClipLength(m_State), 1f, mult);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(string.Empty, 0f, 0f, 1f, 1f); }
        public bool IsInTransition(int layerIndex) { return false; }
        public int layerCount { get { return 1; } }
        public bool hasBoundPlayables { get { return true; } }
        public bool isInitialized { get { return true; } }

        public void SetFloat(string name, float value) { EnsureInit(); m_Params[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { EnsureInit(); float v; return m_Params.TryGetValue(name, out v) ? v : 0f; }
        public void SetBool(string name, bool value) { SetFloat(name, value ? 1f : 0f); }
        public bool GetBool(string name) { return GetFloat(name) != 0f; }
        public void SetInteger(string name, int value) { SetFloat(name, value); }
        public int GetInteger(string name) { return (int)GetFloat(name); }
        public void SetTrigger(string name) { EnsureInit(); m_Triggers.Add(name); }
        public void ResetTrigger(string name) { EnsureInit(); m_Triggers.Remove(name); }
        /// <summary>Stand-in helper: whether a trigger is set and not yet reset (no transitions consume it here).</summary>
        public bool IsTriggerSet(string name) { EnsureInit(); return m_Triggers.Contains(name); }

        public static int StringToHash(string name) { return AnimatorStateInfo.Hash(name); }

        /// <summary>Back to the default state at time 0, parameters at their view values.</summary>
        public void Rebind()
        {
            m_Params = null;
            m_Started = false;
            EnsureInit();
        }
    }

    public partial struct AnimatorStateInfo
    {
        readonly string m_Name;
        readonly float m_NormalizedTime;
        readonly float m_Length;
        readonly float m_Speed;
        readonly float m_SpeedMultiplier;

        internal AnimatorStateInfo(string name, float normalizedTime, float length, float speed, float speedMultiplier)
        {
            m_Name = name; m_NormalizedTime = normalizedTime; m_Length = length; m_Speed = speed; m_SpeedMultiplier = speedMultiplier;
        }

        internal static int Hash(string s)
        {
            unchecked
            {
                int h = (int)2166136261;
                if (s != null) foreach (char c in s) h = (h ^ c) * 16777619;
                return h;
            }
        }

        /// <summary>Time in the state as a fraction of its clip: 0 start, 1 one full play; not clamped.</summary>
        public float normalizedTime { get { return m_NormalizedTime; } }
        /// <summary>Clip length in seconds.</summary>
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return m_SpeedMultiplier; } }
        public bool loop { get { return false; } }
        public int shortNameHash { get { return Hash(m_Name); } }
        public int fullPathHash { get { return Hash("Base Layer." + m_Name); } }
        public int nameHash { get { return fullPathHash; } }
        public int tagHash { get { return 0; } }

        public bool IsName(string name)
        {
            if (name == null || m_Name == null) return false;
            return name == m_Name || name == "Base Layer." + m_Name;
        }

        public bool IsTag(string tag) { return false; }
    }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    /// <summary>Stand-in for UnityEngine's RuntimeAnimatorController: a named placeholder asset.</summary>
    public partial class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { name = string.Empty; }
    }

    /// <summary>Stand-in for UnityEngine's Avatar: a named placeholder asset.</summary>
    public partial class Avatar : Object
    {
    }
}
