using System;
using System.Collections.Generic;

namespace UnityThreading
{
	/// <summary>
	/// A task that performs an action
	/// </summary>
	public class Task : TaskBase
	{
		/// <summary>
		/// Invoked once in a single step; a null action throws when Do runs.
		/// </summary>
		private Action action;

		/// <summary>
		/// Creates a new task
		/// </summary>
		/// <param name="action">The action that will be executed</param>
		public Task( Action action )
		{
			this.action = action;
		}

		/// <summary>
		/// The action of this task
		/// </summary>
		/// <returns>Enumerator</returns>
		protected override System.Collections.IEnumerator Do()
		{
			action();

			// Stop following execution
			return null;
		}
	}
}
