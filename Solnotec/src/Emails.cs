/*
 * Holds Email rows as a typed data table and tracks how far it has been filled, in a state field
 * guarded by the sync lock. Fill and Refresh run abstract FillImpl and RefreshImpl on a
 * thread-pool thread through MethodInvoker, and each allows one pending call at a time. Lookups go
 * by primary key, or by a hashed entry id or instance key that is then confirmed with an exact
 * byte compare. Subscribers hear of fills, refreshes and added emails through events. Row change
 * and delete guards reject edits unless the table's or the row's mapiNotification flag is set.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Solnotec
{
	internal abstract class Emails: SyncSchemaTDS.EmailsDataTable, IEmailsDataTable
	{
		internal Emails ()
		{
			// Both constructors start in Empty, which SubscribeIfNotFilled treats as not yet
			// filled.
			state = SyncTableState.Empty;
		}

		internal Emails (DataTable table) : base (table)
		{
			state = SyncTableState.Empty;
		}

		/// <summary>
		/// Lock object for state, taken by State and SubscribeIfNotFilled.
		/// </summary>
		protected object sync = new object();
		protected SyncTableState state = SyncTableState.None;

		public abstract SupportedFeatures SupportedFeatures { get ; }
		public abstract string FolderName { get; }
		public abstract Folder Folder { get; }
		public abstract void Disconnect ();

		private TableFilledEventHandler TableFilledEvent;
		private EventHandler TableRefreshedEvent;
		private DataRowChangeEventHandler EmailAddedEvent;

		private void Init ()
		{
		}

		internal SyncTableState State {
			get {
				lock (sync)
				{
					return state;
				}
			}
			set {
				lock (sync)
				{
					state = value;
				}
			}
		}
		internal bool MapiNotification
		{
			get { return mapiNotification; }
		}
		internal Email NewEmail ()
		{
			// The cast expects the table's row builder to produce Email rows.
			return (Email) NewRow ();
		}
		public override void AddEmail(SyncSchemaTDS.Email row)
		{
			// EmailAdded is raised only after the base add has put the row in the table.
			base.AddEmail(row);

			if ((EmailAddedEvent != null ))
				EmailAddedEvent (this, new DataRowChangeEventArgs(row, DataRowAction.Add));
		}

		public override SyncSchemaTDS.Email AddEmail(int Id,
			byte[] EntryId, int HashEntryId, byte[] InstanceKey, int HashInstanceKey,
			string SenderName, string SenderEmailAddress, string SenderEmailType, 
			DateTime ReceivedTime, string Subject, bool Read, bool HasAttachments,
			int Importance, int FollowupFlag, int FlagColor,
			string RecipientsNames, DateTime SentTime)
		{
			SyncSchemaTDS.Email rowEmail = (SyncSchemaTDS.Email) NewRow();
			 // Values must follow the column order; the first column gets the Id the new row
			 // already got in its constructor, and a null array is stored with hash 0.
			 rowEmail.ItemArray = new object[] {
				 rowEmail.Id,
				 EntryId,
				 EntryId != null ? ByteArrayExt.GetHashCode(EntryId) : 0,
				 InstanceKey,
				 InstanceKey != null ? ByteArrayExt.GetHashCode(InstanceKey) : 0,
				SenderName, SenderEmailAddress,
				SenderEmailType, ReceivedTime, Subject, Read, HasAttachments,
				Importance, FollowupFlag, FlagColor, RecipientsNames, SentTime };
			Rows.Add(rowEmail);
			 return rowEmail;
			}
		protected override Type GetRowType()
		{
			return typeof (Email);
		}

		internal Email this [int index]
		{
			get {
				return (Email) Rows [index];
			}
		}

		public Email FindById (int emailId)
		{
			// Rows.Find searches the primary key and gives null when no row matches.
			return (Email) Rows.Find (emailId);
		}

		internal Email FindByInstanceKey (byte[] instanceKey)
		{
			// Hashes can collide and deleted rows can still match, so each candidate is checked
			// for state and exact byte equality before it is returned.
			Email[] emails = (Email[]) Select (String.Format ("HashInstanceKey={0}", ByteArrayExt.GetHashCode (instanceKey)));

			if (emails.Length == 0)
			{
				return null;
			}

			for (int i = 0; i < emails.Length; i++)
			if (emails[i].RowState != DataRowState.Deleted &&
					ByteArrayExt.Equal (emails[i].InstanceKey, instanceKey))
			{
				return emails[i];
			}

			return null;
		}

		internal Email FindByEntryId (byte[] eid)
		{
			// Same hash-then-compare search as FindByInstanceKey, on the entry id.
			Email[] emails = (Email[]) Select (String.Format ("HashEntryId={0}", ByteArrayExt.GetHashCode (eid)));

			if (emails.Length == 0)
			{
				return null;
			}

			for (int i = 0; i < emails.Length; i++)
			if (emails[i].RowState != DataRowState.Deleted &&
					ByteArrayExt.Equal (emails[i].EntryId, eid))
			{
				return emails[i];
			}

			return null;
		}


		#region Asynchronous filling of the table

		public virtual bool Ready {
			get {
				// True only in Filled; Filling, Empty, None and Failed all read as not ready.
				return State == SyncTableState.Filled;
			}
		}
		public virtual void Fill ()
		{
			EndFill (BeginFill (null, null));
		}

		private MethodInvoker fillDlgt = null;
		public virtual IAsyncResult BeginFill (AsyncCallback callBack, object asyncCallState)
		{
			// Allows one pending fill per table; EndFill clears fillDlgt.
			if (fillDlgt != null)
			{
				throw new InvalidOperationException ("There is a Fill operation already enqueued.");
			}

			// State becomes Filling before the work starts, so SubscribeIfNotFilled subscribes
			// from this point on.
			State = SyncTableState.Filling;
			fillDlgt = new MethodInvoker (this.FillImpl);
			return fillDlgt.BeginInvoke (callBack, asyncCallState);
		}

		public virtual void EndFill (IAsyncResult ar)
		{
			// Rethrows any exception raised in FillImpl; the delegate is cleared either way, so a
			// later BeginFill can start.
			try
			{
				fillDlgt.EndInvoke (ar);
			}
			finally
			{
				fillDlgt = null;
			}
		}

		protected abstract void FillImpl ();

		/// <summary>
		/// Neither Fill nor EndFill raises this; it passes the current State to handlers.
		/// </summary>
		public virtual void OnFilled()
		{
			if (TableFilledEvent != null)
			{
				TableFilledEvent (this, new TableFilledEventArgs (State));
			}
		}

		#endregion

		#region function Refresh

		/// <summary>
		/// Refresh leaves State unchanged, unlike Fill.
		/// </summary>
		public virtual void Refresh ()
		{
			EndRefresh (BeginRefresh (null, null));
		}

		private MethodInvoker refreshDlgt = null;
		public virtual IAsyncResult BeginRefresh (AsyncCallback callBack, object state)
		{
			if (refreshDlgt != null)
			{
				throw new InvalidOperationException ("There is a Fill operation already enqueued.");
			}

			refreshDlgt = new MethodInvoker (this.RefreshImpl);
			return refreshDlgt.BeginInvoke (callBack, state);
		}
		public virtual void EndRefresh(IAsyncResult ar)
		{
			try
			{
				refreshDlgt.EndInvoke (ar);
			}
			finally
			{
				refreshDlgt = null;
			}
			// Reached only when RefreshImpl threw nothing, since an exception from EndInvoke
			// leaves the method after the finally block.
			OnRefreshed ();
		}
		protected abstract void RefreshImpl();
		public virtual void OnRefreshed()
		{
			if (TableRefreshedEvent != null)
			{
				TableRefreshedEvent (this, new TableFilledEventArgs (State));
			}
		}
		#endregion
		public event TableFilledEventHandler TableFilled
		{
			// Synchronized locks this table instance for the add and remove accessors.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { TableFilledEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { TableFilledEvent -= value; }
		}


		/// <summary>
		/// True means the handler was added and hears the next OnFilled; false means the table was
		/// already past filling and nothing was added; Failed throws instead.
		/// </summary>
		public bool SubscribeIfNotFilled(TableFilledEventHandler dlgt)
		{
			lock (sync)
			{
				switch (state)
				{
					case SyncTableState.Filling:
					case SyncTableState.None:
					case SyncTableState.Empty:
					TableFilledEvent += dlgt;
					return true;

					case SyncTableState.Failed:
					throw new Exception("The communication with the calendar system failed. Please report this problem to technical support.");

					default:
					return false;
				}
			}
		}

		public event EventHandler TableRefreshed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { TableRefreshedEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { TableRefreshedEvent -= value; }
		}

		public event DataRowChangeEventHandler EmailAdded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { EmailAddedEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { EmailAddedEvent -= value; }
		}

		protected override void OnRowDeleting(DataRowChangeEventArgs e)
		{
			// A delete passes only if the table flag or the row's own flag is true; with both
			// false it throws.
			if (!mapiNotification && !((Email)e.Row).MapiNotification)
				throw new InvalidOperationException ("Attempt to delete a MAPI related data object with DataRow.Delete. Please use the high level Delete method, e.g. Email.Delete.");
			base.OnRowDeleting (e);
		}
		protected override void OnRowChanging(DataRowChangeEventArgs e)
		{
			// RowChanging also fires when a row is added, so additions need one of the two flags
			// as well.
			if (!mapiNotification && !((Email)e.Row).MapiNotification)
				throw new InvalidOperationException ("Attempt to add or change a MAPI related data object with a low level property or indexer. Please use the high level properties, e.g. Email.Read.");
			base.OnRowChanging (e);
		}
		/// <summary>
		/// Table-wide flag; false unless a subclass sets it.
		/// </summary>
		protected bool mapiNotification;
	}
}
