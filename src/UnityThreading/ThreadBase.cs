using System;
using System.Collections;
using System.Threading;

namespace UnityThreading
{
	/// <summary>
	/// A thread of its own that steps the enumerator of Do to its end
	/// </summary>
	public abstract class ThreadBase
	{
		/// <summary>
		/// The dispatcher of the thread that made this one
		/// </summary>
		protected Dispatcher targetDispatcher;

		/// <summary>
		/// Creates a new thread
		/// </summary>
		/// <param name="targetDispatcher">The dispatcher of the thread that makes it</param>
		/// <param name="autoStartThread">if true, the Start method will be called</param>
		public ThreadBase( Dispatcher targetDispatcher, bool autoStartThread )
		{
			this.targetDispatcher = targetDispatcher;
			if( autoStartThread )
				this.Start();
		}

		/// <summary>
		/// Runs Do on a new thread; a TaskBase that its enumerator yields is run there before the next step
		/// </summary>
		public void Start()
		{
			Thread thread = new Thread( () => {
				IEnumerator steps = Do();
				while( steps != null && steps.MoveNext() )
				{
					TaskBase task = steps.Current as TaskBase;
					if( task != null )
						task.Run();
				}
			} );
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// The work of the thread
		/// </summary>
		protected abstract IEnumerator Do();
	}
}
