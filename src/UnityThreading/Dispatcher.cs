using System;

namespace UnityThreading
{
	/// <summary>
	/// The dispatcher of a thread
	/// </summary>
	public class Dispatcher
	{
		[ThreadStatic]
		private static Dispatcher current;

		/// <summary>
		/// The dispatcher of the thread that asks, made on first use
		/// </summary>
		public static Dispatcher Current
		{
			get
			{
				if( current == null )
					current = new Dispatcher();
				return current;
			}
		}
	}
}
