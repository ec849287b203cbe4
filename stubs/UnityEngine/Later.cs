// Part of the engine stand-in: the hidden object on which the service stand-ins (MoPub, Unity IAP, U3D tasks) run their callbacks, as each SDK's own hidden object does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Made on first use (on the main thread), cleared with the scene. Its Update runs each action once its delay in real time has passed, in the order queued.</summary>
    internal sealed partial class Later : MonoBehaviour
    {
        static Later instance;
        readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();
        float clock;

        internal static Later Get()
        {
            if (instance == null) instance = new GameObject("Later").AddComponent<Later>();
            return instance;
        }

        /// <summary>Runs action after seconds of real time (0 = on the next frame); may be called from any thread.</summary>
        internal void After(float seconds, Action action)
        {
            lock (pending) pending.Add(new KeyValuePair<float, Action>(clock + seconds, action));
        }

        void Update()
        {
            clock += Time.unscaledDeltaTime;
            List<KeyValuePair<float, Action>> due;
            lock (pending)
            {
                due = pending.FindAll(p => p.Key <= clock);
                pending.RemoveAll(p => p.Key <= clock);
            }
            // Actions queued by these run on a later frame.
            foreach (var p in due.OrderBy(p => p.Key)) p.Value();
        }
    }
}
