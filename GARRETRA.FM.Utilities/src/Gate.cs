namespace GARRETRA.FM.Utilities
{
	using System;
	using System.Threading;

	/// <summary>
	/// Manual Event Gate
	/// </summary>
	public class Gate : WaitHandle
	{
		/// <summary>
		/// Manual-reset event, created non-signaled. Once set, it stays open for every waiter until
		/// Reset closes it.
		/// </summary>
		public Gate()
		{
			SafeWaitHandle = NativeMethods.CreateEvent(IntPtr.Zero, true, false, null);
		}

		int m_counter = 0; // 0 means no threads waiting
		readonly object m_lock = new object();

		public int Count
		{
			get { return m_counter; }
		}

		/// <summary>
		/// Each Post adds one to the count and opens the gate.
		/// </summary>
		public void Post()
		{
			lock(m_lock)
			{
				Interlocked.Increment(ref m_counter);
				NativeMethods.SetEvent(SafeWaitHandle);
			}
		}

		public void Reset()
		{
			// Each Reset undoes one Post, and the event closes only when the count is back to
			// zero. For example, Post, Post, Reset leaves the gate open.
			lock(m_lock)
			{
				if(m_counter > 0)
					Interlocked.Decrement(ref m_counter);
				if(m_counter == 0)
					NativeMethods.ResetEvent(SafeWaitHandle);
			}
		}

		/// <summary>
		/// Thread wait.
		/// </summary>
		/// <returns>True if the waiting thread has passed the gate, false if the wait failed.</returns>
		public override bool WaitOne()
		{
			// now, don't really wait to see if the counter was changed:
			if(m_counter > 0)
				return true;
			// else: actually wait...

			return NativeMethods.WaitForSingleObject(SafeWaitHandle, int.MaxValue ) >= 0;
		}

	} // class Gate
}
