/*
 * Base for a mail session: subclasses supply one-time setup, the supported features, email table
 * creation and the new-email action, while folder, calendar and task tables have default factories
 * they may override. Initialize runs DoInitialize once; if it throws, initialized stays false and
 * the next call tries again.
 */
using System;
using System.Data;

using System.Windows.Forms;

namespace Solnotec
{
	internal abstract class Session : System.IDisposable
	{
		private bool initialized = false;
		private bool disposed;

		internal abstract SupportedFeatures SupportedFeatures{ get; }

		protected abstract void DoInitialize();

		internal abstract Emails CreateEmailsDataTable();
		internal abstract Emails CreateEmailsDataTable( DataTable table );

		internal void Initialize()
		{
			if( this.initialized )
				return;

			this.DoInitialize();

			this.initialized = true;
		}

		internal bool Initialized{ get{ return this.initialized; } }

		internal abstract void NewEmail( IWin32Window wnd );

		#region IDisposable members

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		~Session()
		{
			this.Dispose(false);
		}
	
		/// <summary>
		/// Only sets the disposed flag under a lock; overrides release their own resources.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if( this.disposed )
				return;

			try
			{
				lock( this )
				{
					this.disposed = true;
				}
			}
			catch{}
		}

		#endregion

		#region stuff

		/// <summary>
		/// Each pair of factory overloads builds an empty table or wraps the given DataTable.
		/// </summary>
		internal virtual SyncSchemaTDS.FoldersDataTable CreateFoldersDataTable()
		{
			return new Folders();
		}

		internal virtual SyncSchemaTDS.FoldersDataTable CreateFoldersDataTable( DataTable table )
		{
			return new Folders( table );
		}

		internal virtual Calendar CreateCalendarEventsDataTable()
		{
			return new Calendar();
		}

		internal virtual Calendar CreateCalendarEventsDataTable( DataTable table )
		{
			return new Calendar( table );
		}

		internal virtual Tasks CreateTasksDataTable()
		{
			return new Tasks();
		}

		internal virtual Tasks CreateTasksDataTable( DataTable table )
		{
			return new Tasks( table );
		}
		#endregion
	}
}
