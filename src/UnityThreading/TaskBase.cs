using System;
using System.Collections;

namespace UnityThreading
{
	/// <summary>
	/// A piece of work that a thread runs
	/// </summary>
	public abstract class TaskBase
	{
		/// <summary>
		/// Runs Do and steps the enumerator it returns to its end
		/// </summary>
		public void Run()
		{
			IEnumerator steps = Do();
			while( steps != null && steps.MoveNext() ) { }
		}

		/// <summary>
		/// The work of the task
		/// </summary>
		protected abstract IEnumerator Do();
	}
}
