using System;
using System.Collections;
using System.Threading;

namespace Politics
{
	public static class _Thread
	{
		/// <summary>
		/// Runs work on a worker thread. progress runs on the main thread once a frame while the
		/// work runs and done once after it has finished, both from a coroutine on Main.Mono.
		/// </summary>
		internal static void Run(Action work, Action done = null, Action progress = null)
		{
			bool finished = false;
			Thread thread = new Thread(() =>
			{
				try
				{
					work();
					finished = true;
				}
				catch (Exception e)
				{
					Log.WARNING("THREAD", e);
				}
			});
			thread.IsBackground = true;
			thread.Start();
			if (done != null || progress != null)
				Main.Mono.StartCoroutine(Wait(thread, () => finished, done, progress));
		}

		static IEnumerator Wait(Thread thread, Func<bool> finished, Action done, Action progress)
		{
			while (thread.IsAlive)
			{
				if (progress != null)
					progress();
				yield return null;
			}
			if (finished() && done != null)
				done();
		}
	}
}
