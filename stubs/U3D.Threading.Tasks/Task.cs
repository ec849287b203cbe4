// Stand-in for the U3D.Threading.Tasks library's Task (worker tasks with main-thread continuations for Unity).
using System;

namespace U3D.Threading.Tasks
{
	/// <summary>
	/// A piece of work run on the thread pool (System.Threading.Tasks does the work). A failure
	/// stays in the task: Wait does not throw, IsCompleted becomes true, and the failure is logged
	/// once. ContinueInMainThreadWith runs its continuation on the frame loop's thread, in the
	/// Update of the Dispatcher object. (The library's U3D.AggregateException, vendored in src,
	/// would carry the failure in the library's Task.Exception; src reads no Task.Exception, so it
	/// is not exposed here.)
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
			if (action == null)
				throw new ArgumentNullException("action");
			return new Task(System.Threading.Tasks.Task.Run(() => {
				try
				{
					action();
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogError("U3D.Threading.Tasks: task failed: " + e.GetType().Name + ": " + e.Message);
					throw;
				}
			}));
		}

		/// <summary>Blocks until the task has ended (failed or not).</summary>
		public void Wait()
		{
			try
			{
				inner.Wait();
			}
			catch (AggregateException)
			{
				// The failure stays in the task (already logged).
			}
		}

		/// <summary>
		/// Runs continuation(this) on the main thread (the frame loop) after this task ends; the
		/// returned task ends when the continuation has run. Must be called on the main thread the
		/// first time (it makes the Dispatcher object).
		/// </summary>
		public Task ContinueInMainThreadWith(Action<Task> continuation)
		{
			if (continuation == null)
				throw new ArgumentNullException("continuation");
			Dispatcher dispatcher = Dispatcher.Get();
			var done = new System.Threading.Tasks.TaskCompletionSource<bool>(System.Threading.Tasks.TaskCreationOptions.RunContinuationsAsynchronously);
			inner.ContinueWith(_ => dispatcher.Enqueue(() => {
				try
				{
					continuation(this);
					done.SetResult(true);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogError("U3D.Threading.Tasks: main-thread continuation failed: " + e.GetType().Name + ": " + e.Message);
					done.SetException(e);
				}
			}), System.Threading.Tasks.TaskScheduler.Default);
			return new Task(done.Task);
		}
	}
}
