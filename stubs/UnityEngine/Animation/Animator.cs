// Stand-in for UnityEngine's Animator (the Unity engine cannot run here): no poses, only state time.
// Derives from MonoBehaviour internally so the frame loop calls its LateUpdate (Unity advances animators
// after Update, before LateUpdate scripts); it advances only while enabled and active.
//
// View fields (stand-ins for the controller asset), parallel arrays by state:
//   states               = ["Take 001"]   state names; states[0] is the default state
//   clipLengths          = [1.0]          seconds of each state's clip (missing/<=0 → 1)
//   stateSpeedParameters = [SingSpeed]    float parameter multiplying the state's speed ("" = none)
// Each frame normalizedTime += speed × (state's speed parameter, 1 if none or never set) × deltaTime / clipLength.
// Play(state) restarts normalizedTime at 0; time is not clamped. Disabling the Animator freezes its state.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : MonoBehaviour
    {
        public string[] states = new string[0];
        public float[] clipLengths = new float[0];
        public string[] stateSpeedParameters = new string[0];

        /// <summary>Playback speed multiplier of the whole Animator (may be negative).</summary>
        public float speed = 1f;

        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        string m_State;
        float m_NormalizedTime;

        int StateIndex { get { return System.Array.IndexOf(states, m_State ?? (states.Length > 0 ? states[0] : null)); } }

        void LateUpdate()
        {
            int i = StateIndex;
            float length = i >= 0 && i < clipLengths.Length && clipLengths[i] > 0f ? clipLengths[i] : 1f;
            string p = i >= 0 && i < stateSpeedParameters.Length ? stateSpeedParameters[i] : null;
            float mult = !string.IsNullOrEmpty(p) && m_Params.TryGetValue(p, out float v) ? v : 1f;
            m_NormalizedTime += speed * mult * Time.deltaTime / length;
        }

        /// <summary>Switches to stateName at normalizedTime 0.</summary>
        public void Play(string stateName)
        {
            if (states.Length > 0 && System.Array.IndexOf(states, stateName) < 0)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            m_State = stateName;
            m_NormalizedTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = m_NormalizedTime };
        }

        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public void SetBool(string name, bool value) { SetFloat(name, value ? 1f : 0f); }
    }

    public partial struct AnimatorStateInfo
    {
        /// <summary>Time in the state as a fraction of its clip: 0 start, 1 one full play; not clamped.</summary>
        public float normalizedTime { get; internal set; }
    }
}
