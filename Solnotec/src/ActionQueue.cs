using System;
using System.Collections;

namespace Solnotec
{
	/// <summary>
	/// Represents an action queue. The class implements IList, so that you can easily
	/// display the queue content in interface control.
	/// </summary>
	class ActionQueue : IList
	{
		#region Fields

		/// <summary>
		/// A new queue starts suspended, so actions can be enqueued before Run is called and
		/// nothing is reported as running until then.
		/// </summary>
		private ActionQueueState state = ActionQueueState.Suspended;
		private ArrayList actionQueue = new ArrayList();

		#endregion

		/// <summary>
		/// Gets the current state of the queue.
		/// </summary>
		internal ActionQueueState State
		{
			get { return this.state; }
		}

		/// <summary>
		/// Occurs when the queue state is changed.
		/// </summary>
		internal event EventHandler ActionQueueStateChanged;

		/// <summary>
		/// Closes the queue. Once the queue is closed it can't be reopened.
		/// </summary>
		internal void Close()
		{
			// Closing raises the event even when the queue was already closed, and it keeps the
			// queued actions; only Enqueue refuses new ones afterwards.
			state = ActionQueueState.Closed;
			if (ActionQueueStateChanged != null)
				ActionQueueStateChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Suspends executing the queue.
		/// </summary>
		internal void Suspend()
		{
			// A closed queue stays closed, so Suspend does nothing and raises no event in that
			// state.
			if (this.state != ActionQueueState.Closed)
			{
				this.state = ActionQueueState.Suspended;
				if (ActionQueueStateChanged != null)
					ActionQueueStateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Initiates executing the queue. 
		/// </summary>
		internal void Run()
		{
			// Only a suspended queue can start running; calling Run while running or closed
			// changes nothing and raises no event.
			if (state == ActionQueueState.Suspended)
			{
				state = ActionQueueState.Running;
				if (ActionQueueStateChanged != null)
					ActionQueueStateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns the current action, located at the beginning of the queue.
		/// </summary>
		/// <returns>The current action, or null if the queue is empty</returns>
		internal EnqueuedAction Current 
		{
			get
			{
				// The head of the list is the current action and stays in place until Dequeue
				// removes it.
				if (actionQueue.Count > 0)
					return (EnqueuedAction) actionQueue[0];
				else 
					return null;
			}
		}
		
		/// <summary>
		/// Adds the specified action at the end of the queue.
		/// </summary>
		/// <returns><B>true</B> if the action was added, <B>false</B> if the queue is closed.</returns>
		/// <exception cref="ArgumentException">The parameter specifies null action.</exception>
		internal bool Enqueue(EnqueuedAction act)
		{
			// A closed queue rejects new actions with false rather than an exception, so callers
			// must check the result.
			if (state == ActionQueueState.Closed)
				return false;

			// A null act throws NullReferenceException here before the ArgumentException check is
			// reached.
			if (act.Action == null)
				throw new ArgumentException("The parameter specifies null action.", "act");

			actionQueue.Add(act);
			
			return true;
		}

		/// <summary>
		/// Removes the first element and returns true if the queue contains more elements.
		/// </summary>
		internal bool Dequeue()
		{
			// Removing from an empty queue does nothing and returns false, so Dequeue can be
			// called in a loop until it returns false.
			if (actionQueue.Count > 0)
				actionQueue.RemoveAt(0);

			return (actionQueue.Count > 0);
		}

		/// <summary>
		/// Truncates the queue and keeps only the first element.
		/// </summary>
		internal void Truncate()
		{
			// The current action at index 0 is kept; for example, with 5 actions, RemoveRange(1,
			// 4) leaves only the head.
			if (actionQueue.Count > 1)
				actionQueue.RemoveRange(1, actionQueue.Count - 1);
		}

		#region Overrides

		/// <summary>
		/// Returns the queue representation as a string that 
		/// outputs each of the queued actions.
		/// </summary>
		/// <returns>string that represents the queue.</returns>
		public override string ToString()
		{
			// Strings are joined in a loop, so the cost grows with the square of the queue length.
			string result = base.ToString() + "; elements:\n";
			for (int i = 0; i < actionQueue.Count; i++)
				result += "\t" + actionQueue[i].ToString() + "\n";

			return result;
		}

		#endregion

		#region IList

		#region IEnumerable
		
		/// <summary>
		/// Provides enumerator for the queue actions.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.actionQueue.GetEnumerator();
		}

		#endregion

		#region ICollection

		/// <summary>
		/// Indicates whether the queue is synchronized.
		/// </summary>
		public bool IsSynchronized
		{
			get 
			{
				return this.actionQueue.IsSynchronized;
			}
		}

		/// <summary>
		/// Gets the number of actions in the queue.
		/// </summary>
		public int Count
		{
			get
			{
				return this.actionQueue.Count;
			}
		}

		/// <summary>
		/// Copies the queue action to specified array.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			this.actionQueue.CopyTo(array, index);
		}

		/// <summary>
		/// Gets the object that can be used to synchronize access to the queue.
		/// </summary>
		public object SyncRoot
		{
			get 
			{
				return this.actionQueue.SyncRoot;
			}
		}
		
		#endregion
		
		#region IList

		/// <summary>
		/// Indicates whether the queue is read-only. Always returns <B>false</B>.
		/// </summary>
		public bool IsReadOnly
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Provides direct access to the elements of the queue by index.
		/// </summary>
		/// <param name="index">The index of the element to get or set.</param>
		/// <exception cref="NotSupportedException">You cannot set a value through this property..</exception>
		public object this[int index]
		{
			get
			{
				return this.actionQueue[index];
			}
			set
			{
				// Elements can be read by index for list binding but never replaced, which keeps
				// the order set only by Enqueue and Dequeue.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// This method is not supported. Please use Dequeue instead.
		/// </summary>
		/// <exception cref="NotSupportedException">This method is not supported.</exception>
		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// This method is not supported. Please use Enqueue instead.
		/// </summary>
		/// <exception cref="NotSupportedException">This method is not supported.</exception>
		public void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// This method is not supported.
		/// </summary>
		/// <exception cref="NotSupportedException">This method is not supported.</exception>
		public void Remove(object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Determinates whether a specified element is in the queue.
		/// </summary>
		/// <returns><B>true</B> if the specified value is in the queue, otherwise <B>false</B>.</returns>
		public bool Contains(object value)
		{
			// Comparison is by reference, so an equal but separate action is not found.
			if (!(value is EnqueuedAction))
				return false;

			foreach (object act in this.actionQueue)
				if (act == value)
					return true;

			return false;
		}

		/// <summary>
		/// Makes the queue empty
		/// </summary>
		public void Clear()
		{
			this.actionQueue.Clear();
		}

		/// <summary>
		/// Determinates the index of a specified element.
		/// </summary>
		/// <returns>The index of the specified element, or -1 if it is not in the queue.</returns>
		public int IndexOf(object value)
		{
			if (!(value is EnqueuedAction))
				return -1;

			// The match is by reference, in the same way as Contains.
			for (int i = 0; i < this.actionQueue.Count; i++)
				if (this.actionQueue[i] == value)
					return i;

			return -1;
		}
				
		/// <summary>
		/// Adds an element to the end of the queue.
		/// </summary>
		/// <exception cref="ArgumentException">
		/// The parameter is not of type EnqueuedAction.
		/// </exception>
		public int Add(object value)
		{
			// Unlike Enqueue, this path neither checks whether the queue is closed nor checks for
			// a null Action.
			if (value is EnqueuedAction)
				return this.actionQueue.Add(value);

			throw new ArgumentException("The parameter must be of type EnqueuedAction", "value");
		}

		/// <summary>
		/// Indicates whether the queue has fixed length or not. Always returns <B>false</B>.
		/// </summary>
		public bool IsFixedSize
		{
			get 
			{
				return false;
			}
		}

		#endregion

		#endregion

	}
}
