// Stand-in for the U3D.Threading.Tasks library's Task (worker tasks with main-thread continuations for Unity).
using System;
using UnityEngine;

namespace U3D.Threading.Tasks
{
	/// <summary>
	/// Work run on a thread of its own (a post that blocks does not hold up the others). A failure is logged and stays in the task: Wait does not throw.
	/// ContinueInMainThreadWith runs its continuation on the frame loop (first called on the main thread).
	/// </summary>
	public partial class Task
	{
		readonly System.Threading.Tasks.Task inner;

		Task(System.Threading.Tasks.Task inner)
		{
			this.inner = inner;
		}

		public bool IsCompleted
		{
			get { return inner.IsCompleted; }
		}

		public static Task Run(Action action)
		{
			// A foreground thread: a run (play/) ends only after the posts it started.
			var done = new System.Threading.Tasks.TaskCompletionSource<bool>();
			new System.Threading.Thread(() => {
				try { Guard(action, "task"); done.SetResult(true); }
				catch (Exception e) { done.SetException(e); }
			}).Start();
			return new Task(done.Task);
		}

		public void Wait()
		{
			try { inner.Wait(); }
			catch (AggregateException) { }   // already logged
		}

		/// <summary>Runs continuation(this) on the frame loop after this task ends; the returned task ends with it.</summary>
		public Task ContinueInMainThreadWith(Action<Task> continuation)
		{
			Later later = Later.Get();
			var done = new System.Threading.Tasks.TaskCompletionSource<bool>();
			inner.ContinueWith(_ => later.After(0f, () => {
				try { Guard(() => continuation(this), "main-thread continuation"); done.SetResult(true); }
				catch (Exception e) { done.SetException(e); }
			}));
			return new Task(done.Task);
		}

		static void Guard(Action action, string what)
		{
			try { action(); }
			catch (Exception e)
			{
				Debug.LogError("U3D.Threading.Tasks: " + what + " failed: " + e.GetType().Name + ": " + e.Message);
				throw;
			}
		}
	}
}
