// Stand-in for the U3D.Threading.Tasks library's main-thread Dispatcher (a hidden object that runs queued work in Update).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace U3D.Threading.Tasks
{
	/// <summary>
	/// Made on first use, on the main thread. Work queued from any thread runs in its Update, on
	/// the frame loop's thread. Work queued for a dispatcher whose object was destroyed (the scene
	/// was cleared) never runs.
	/// </summary>
	internal partial class Dispatcher : MonoBehaviour
	{
		static Dispatcher instance;
		static int mainThreadId;
		readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

		internal static Dispatcher Get()
		{
			if (instance == null)
			{
				if (mainThreadId != 0 && Thread.CurrentThread.ManagedThreadId != mainThreadId)
					throw new InvalidOperationException("U3D.Threading.Tasks: the Dispatcher must be made on the main thread");
				mainThreadId = Thread.CurrentThread.ManagedThreadId;
				var go = new GameObject("U3D.Threading.Tasks.Dispatcher");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Dispatcher>();
			}
			return instance;
		}

		internal void Enqueue(Action action)
		{
			queue.Enqueue(action);
		}

		void Update()
		{
			// Only what was queued before this frame's drain began; later work waits for the next frame.
			int count = queue.Count;
			for (int i = 0; i < count && queue.TryDequeue(out Action action); i++)
				action();
		}
	}
}
