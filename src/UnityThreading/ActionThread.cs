using System;
using System.Collections;

namespace UnityThreading
{
	/// <summary>
	/// A thread that runs an action
	/// </summary>
	public class ActionThread : ThreadBase
	{
		private Action action;

		/// <summary>
		/// Creates a new action thread and calls the Start method
		/// </summary>
		/// <param name="action">The action which will be executed by an UnityTread-thread</param>
		public ActionThread( Action action )
			: base( Dispatcher.Current, false )
		{
			this.action = action;
			this.Start();
		}

		/// <summary>
		/// The task that runs inside the UnityThread
		/// </summary>
		protected override IEnumerator Do()
		{
			action();
			return null;
		}
	}
}
