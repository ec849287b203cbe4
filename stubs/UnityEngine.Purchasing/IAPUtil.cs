// Stand-in for Unity IAP's IAPUtil object (the hidden object Unity IAP makes to run its callbacks on the frame loop).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>Made on first use; runs store answers after a delay in real (unscaled) time.</summary>
	internal partial class IAPUtil : MonoBehaviour
	{
		sealed class Pending
		{
			public float due;
			public long order;
			public Action action;
		}

		static IAPUtil instance;
		readonly List<Pending> pending = new List<Pending>();
		float clock;
		long nextOrder;

		internal static IAPUtil Get()
		{
			if (instance == null)
			{
				var go = new GameObject("IAPUtil");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				instance = go.AddComponent<IAPUtil>();
			}
			return instance;
		}

		internal void After(float seconds, Action action)
		{
			pending.Add(new Pending { due = clock + seconds, order = nextOrder++, action = action });
		}

		void Update()
		{
			clock += Time.unscaledDeltaTime;
			List<Pending> due = pending.FindAll(p => p.due <= clock);
			if (due.Count == 0)
				return;
			pending.RemoveAll(p => p.due <= clock);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
			foreach (Pending p in due)
				p.action();
		}
	}
}
