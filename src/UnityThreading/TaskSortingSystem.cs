using UnityEngine;

namespace UnityThreading
{
	/// <summary>
	/// The available sorting types.
	/// NeverReorder           - The task is added to the queue end.
	/// ReorderWhenAdded       - The tasks in the queue will be reordered every time a new task is being added.
	///                          This might have negative effects on the queue with a lot of tasks.
	/// ReorderWhenExecuted    - The tasks in the queue will be reordered every time an existing task is being finished.
	///                          This might have negative effects on the queue with a lot of tasks.
	/// </summary>
	public enum TaskSortingSystem
	{
		/// <summary>
		/// Explicit values keep stored settings meaningful if members are reordered.
		/// </summary>
		NeverReorder = 0,
		ReorderWhenAdded = 1,
		ReorderWhenExecuted = 2
	}
}
