using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityThreading
{
	/// <summary>
	/// A threaded enumerator for heavy calculations
	/// </summary>
	public class EnumeratableActionThread : ThreadBase
	{
		/// <summary>
		/// The func receives the thread itself, so the enumerator it builds can refer to its own
		/// thread.
		/// </summary>
		private Func<ThreadBase, IEnumerator> enumeratableAction;

		/// <summary>
		/// Creates a new enumeratable action thread and calls the Start method
		/// </summary>
		/// <param name="enumeratableAction">The action which will be executed by an UnityTread-thread</param>
		public EnumeratableActionThread( Func<ThreadBase, IEnumerator> enumeratableAction ) : this( enumeratableAction, true ) { }

		/// <summary>
		/// Creates a new enumeratable action thread
		/// </summary>
		/// <param name="enumeratableAction">The action which will be executed by an UnityTread-thread</param>
		/// <param name="autoStartThread">if true, the Start method will be called</param>
		public EnumeratableActionThread( Func<ThreadBase, IEnumerator> enumeratableAction, bool autoStartThread )
			: base( Dispatcher.Current, false )
		{
			this.enumeratableAction = enumeratableAction;

			// Start is called only after enumeratableAction is assigned, so Do always reads it
			// set.
			if( autoStartThread )
				this.Start();
		}

		/// <summary>
		/// The task that runs inside the UnityThread
		/// </summary>
		protected override IEnumerator Do()
		{
			// The caller's func builds the enumerator that is run step by step.
			return enumeratableAction( this );
		}
	}
}
