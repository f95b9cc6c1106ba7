using GARRETRA.Shared.MSOffice;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Windows.Forms;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// Class uses reflection to add and remove event hooks on office.
	/// Derived classes then implement the Event Handlers for teh application being accessed
	/// </summary>
	[ComVisibleAttribute(true)]
	public abstract class OfficeEventHelper : System.IDisposable
	{
		// reference to connection point interface...
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint			m_oConnectionPoint;
		private int												m_Cookie;
		private OfficeControllerBase							m_Addin;
		private Guid m_Guid;

		protected OfficeEventHelper()
		{
		}


		#region Constructors
		protected OfficeEventHelper(OfficeControllerBase addin)
		{
			m_oConnectionPoint = null;
			m_Cookie = 0;
			m_Addin = addin;
		}

		#endregion


		#region Properties
		protected Guid Guid 
		{
			get { return m_Guid; }
			set { m_Guid = value; }
		}
		#endregion


		#region connection management methods
		/// <summary>
		/// connects our sink to the outbound interface's connection point container
		/// </summary>
		public void SetupConnection()
		{
			// A non-zero cookie means this sink is already advised, so a second call adds no
			// duplicate hook.
			if(m_Cookie != 0)
			{
				return; // already setup?
			}

			object oTarget = ExcelAddin.Singleton.Instance.xlApp;

			try
			{
				var cpc = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)oTarget;
				// Derived classes must set Guid to the event interface before this call. A failure
				// is only logged and leaves the cookie at zero, so a later call tries again.
				cpc.FindConnectionPoint(ref m_Guid, out m_oConnectionPoint);
				m_oConnectionPoint.Advise(this, out m_Cookie);
			}
			catch(Exception err) 
			{
				CommonGlobal.TraceException( err, "SolutionsOffice Exception in SetupConnection", CommonGlobal.DebugMessageLevel.Error );
			}
		}

		/// <summary>
		/// disconnects our sink to the outbound interface's connection point container
		/// </summary>
		public void RemoveConnection()
		{
			try
			{
				// The cookie is reset after Unadvise so that repeated calls, including the one
				// from Dispose, do nothing.
				if(m_Cookie != 0)
				{
					m_oConnectionPoint.Unadvise(m_Cookie);
					m_oConnectionPoint = null;
					m_Cookie = 0;
				}
			}
			finally
			{
			}
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			RemoveConnection(); 
		}

		#endregion

		protected void NAR( object o, string msg, bool gcCollect )
		{
			CommonGlobal.ReleaseComObject( msg, o  );
			// This clears only the local parameter; the caller's reference is unchanged.
			o = null;

			// Should this be necessary?  Shouldnt the NAR ensure that the object is GCed
			// however it is unclear if the call chain gives the GC any thread on
			// with to reclaim between atttempting to NAR and returning to the caller
			if (gcCollect)
			{
				System.GC.Collect();
			}
		}

		/// <summary>
		/// This overload always forces a full garbage collection after the release.
		/// </summary>
		protected void NAR( object o, string msg)
		{
			NAR( o, msg, true );
		}
	}
}
