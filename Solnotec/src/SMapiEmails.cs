using System.Data;
using System.Threading;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// This class sets up the synchronization tasking for Email data object.
	/// </summary>	
	internal class SMapiEmails : Emails, IEmailsDataTable
	{
		#region public methods and properties

		// sorted list of EntryIDs for binary searching
		private System.Threading.Timer refeshTimer;
		/// <summary>
		/// Default poll interval of 120 * 1000 = 120000 ms, i.e. two minutes; EndFill passes it as
		/// both due time and period.
		/// </summary>
		private int refreshPeriod = 120 * 1000;
		/// <summary>
		/// EntryIDs seen at the last fill or poll, kept sorted so BinarySearch works; GetMessageIds
		/// builds it in ascending order without duplicates.
		/// </summary>
		private ArrayList elemKeys = new ArrayList();

		internal SMapiEmails()
		{
		}

		internal SMapiEmails(DataTable table)
			: base(table)
		{ }

		// shuts down the SMAPI timer
		protected override void Dispose(bool disposing)
		{			
			// When finalizing, the timer is only stopped with Change(Infinite, Infinite) rather
			// than disposed.
			base.Dispose(disposing);
			if (disposing)
			{								
				if (refeshTimer != null)
					refeshTimer.Dispose();
						
			}
			else
			{				
				if (refeshTimer != null)
					refeshTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
			}
		}
		
		internal SMapiSession Session
		{
			get { return (SMapiSession)App.SyncController.Session; }
		}		

		/// <summary>
		/// The period in milliseconds in which SMAPI is asked for a list of EntryIDs and, therefore,
		/// the code determines in which e-mails have been added, deleted and/or modified.
		/// </summary>
		[UserPreference]
		internal int RefreshPeriod
		{
			get { return refreshPeriod; }
			set { refreshPeriod = value; }
		}

		/// <summary>
		/// Makes every row this table creates an SMapiEmail, so the casts in NewEmail and the sync
		/// handlers hold.
		/// </summary>
		protected override System.Data.DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new SMapiEmail(builder);
		}

		/// <summary>
		/// Create a new Email row.
		/// </summary>

		internal Email NewEmail()
		{
			return (SMapiEmail)NewRow();
		}

		protected override Type GetRowType()
		{
			return typeof(SMapiEmail);
		}

		/// <summary>
		/// Get an email from the internal collection.
		/// </summary>
		internal Email this[int index]
		{
			get { return (Email)Rows[index]; }
		}

		internal Email FindById(int emailId)
		{
			return (Email)Rows.Find(emailId);
		}

		/// <summary>
		/// Gets the supported features
		/// </summary>
		public override SupportedFeatures SupportedFeatures
		{
			get
			{
				return Session.SupportedFeatures;
			}
		}

		// Inbox
		public override string FolderName
		{
			get { return "Inbox"; }
		}

		public override Folder Folder
		{
			get { return null; }
		}

		#endregion

		#region Syncing members
		
		/// <summary>
		/// Disconnect the data object from MAPI. This is called during the initialization of the object,
		/// just before synchronization is re-established (Connect). It is also called just before the session
		/// object is disposed.
		/// </summary>
		public override void Disconnect()
		{
			// Disposing the timer stops later polls; EndFill creates a fresh timer on the next
			// fill.
			if (refeshTimer != null)
				refeshTimer.Dispose();
		}

		/// <summary>
		/// Completes the fill and starts polling MAPI for changes.
		/// </summary>
		public override void EndFill(IAsyncResult ar)
		{
			// Polling starts only after the fill completes, so the first diff runs against a
			// populated elemKeys.
			base.EndFill(ar);
							
				// poll every now and then for changes
				refeshTimer = new System.Threading.Timer(new TimerCallback(RefreshImpl),
					null, refreshPeriod, refreshPeriod);			
		}

		protected override void FillImpl()
		{
			try
			{
				// ignore local modifications
				lock (sync)
				{
					// While mapiNotification is set, row changes come from MAPI and are not
					// treated as local edits.
					mapiNotification = true;
					Rows.Clear();
				}				
				
				// retrieve a list of IDs only
				elemKeys = Session.GetMessageIds();

				// iterate through each email and initialize
				for (int i = 0; i < elemKeys.Count; i++)
				{
					try
					{
						// A zero timeout makes this a non-blocking check, so shutdown can stop a
						// long fill between messages.
						if (App.StopThreads.WaitOne(0, false))
							return;

						string key = (string)elemKeys[i];
						MessageDesc messageDesc = Session.ReadMailHeader(key);

						SMapiEmail email = (SMapiEmail)NewEmail();
						// A failure on one message is traced and skipped, so a single unreadable
						// e-mail does not fail the whole fill.
						email.Populate(key, messageDesc);

						lock (sync)
						{
							AddEmail(email);
							// Accepting after each add leaves the row unchanged, so it is not
							// reported as a local modification.
							AcceptChanges();
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLineIf(App.TraceSwitch.TraceError, 
							string.Format("Error reading e-mail data from Simple MAPI: {0}\n{1}", ex.Message, ex.StackTrace), "EXCEPTION");
					} // end catch
				} // endfor

				lock (sync)
				{
					state = SyncTableState.Filled;
					mapiNotification = false;
				}
			}
			catch (SMapiException ex)
			{
				string message = string.Format("Error initializing the e-mails ({0}): {1}\n{2}", ex.ErrorCode, ex.Message, ex.StackTrace);
				Trace.WriteLineIf(App.TraceSwitch.TraceError, message, "EXCEPTION");
				lock (sync)
				{
					state = SyncTableState.Failed;
					mapiNotification = false;
				}
			}
			catch (Exception ex)
			{
				string message = string.Format("Error initializing the e-mails: {0}\n{1}", ex.Message, ex.StackTrace);
				Trace.WriteLineIf(App.TraceSwitch.TraceError, message, "EXCEPTION");
				lock (sync)
				{
					state = SyncTableState.Failed;
					mapiNotification = false;
				}				
			}
			
			// Raised on success and on failure alike; callers read state to tell which.
			OnFilled();
		}

		protected override void RefreshImpl()
		{
			RefreshImpl(null);
		}

		private void RefreshImpl(object obj)
		{				
			// TryEnter skips this tick when a fill or another poll holds the lock, rather than
			// queueing timer callbacks.
			if (Monitor.TryEnter(this.sync))
			{
				ArrayList diffs = new ArrayList();
				// Matching consumes elemKeys, so a failed poll puts this copy back.
				ArrayList lastElemKeys = (ArrayList)elemKeys.Clone();
				try
				{
					ArrayList currElemKeys = Session.GetMessageIds();

					for (int i = 0; i < currElemKeys.Count; i++)
					{
						if (App.StopThreads.WaitOne(0, false))
							return;

						string entryId = (string)currElemKeys[i];

						MessageDesc messageDesc = Session.ReadMailHeader(entryId);
						// elemKeys is sorted, so a negative result means the ID was not present at
						// the last poll.
						int key = elemKeys.BinarySearch(entryId);
						if (key < 0)
							diffs.Add(new SyncObjectChangeDesc(SyncObjectChangeType.Added, Encoding.ASCII.GetBytes(entryId), messageDesc));
						else
						{
							diffs.Add(new SyncObjectChangeDesc(SyncObjectChangeType.Changed, Encoding.ASCII.GetBytes(entryId), messageDesc));
							// Matched IDs are removed so that whatever remains after the loop is
							// exactly the deleted set.
							elemKeys.RemoveAt(key);
						}
					}

					foreach (string entryId in elemKeys)
						diffs.Add(new SyncObjectChangeDesc(SyncObjectChangeType.Deleted, Encoding.ASCII.GetBytes(entryId), null));

					// Replaces the cache only after a full pass; if an exception occurs first, the
					// cache of the last pass is put back and the partial diffs are dropped, so the
					// next poll compares against it again.
					elemKeys = currElemKeys;
				}
				catch (Exception ex)
				{
					Trace.WriteLineIf(App.TraceSwitch.TraceError, ex.Message + "\n" + ex.StackTrace, "EXCEPTION");
					elemKeys = lastElemKeys;
					diffs.Clear();
				}
				finally
				{
					Monitor.Exit(this.sync);
				}

				// Runs even when the poll failed, in which case diffs is empty.
				SMapiEmails_EmailsChanged(this, new SyncObjectChangeEventArgs(diffs));
			} // sync state
		}

		private void SMapiEmails_EmailsChanged(object sender, SyncObjectChangeEventArgs eventArgs)
		{
			if (App.MainForm.InvokeRequired)
			{
				// Rows are changed on the UI thread only, so the timer thread marshals the call
				// there and returns.
				App.MainForm.BeginInvoke(new SyncObjectsChangedEventHandler(SMapiEmails_EmailsChanged),
					new object[] { sender, eventArgs });
				return;
			}

			mapiNotification = true;
			// Row count before applying diffs, used to detect a listing that went from non-empty
			// to empty.
			int emailCount = Rows.Count;

			foreach (SyncObjectChangeDesc diff in eventArgs)
			{
				try
				{
					switch (diff.SyncObjectChangeType)
					{
						case SyncObjectChangeType.Added:
							SMapiEmail email = (SMapiEmail)NewEmail();
							email.Populate(diff.InstanceKey, (MessageDesc)diff.EmailData);
							AddEmail(email);
							break;
						case SyncObjectChangeType.Changed:
							MessageDesc messageDesc = (MessageDesc)diff.EmailData;
							email = (SMapiEmail)FindByInstanceKey(diff.InstanceKey);
							// Only a change in the read state repopulates the row; other header
							// differences are ignored here.
							if (email != null && ((messageDesc.flags & SMAPIMessageDescFlags.Unread) == 0) != email.Read)
								email.Populate(diff.InstanceKey, messageDesc);
							break;
						case SyncObjectChangeType.Deleted:
							email = (SMapiEmail)FindByInstanceKey(diff.InstanceKey);
							if (email != null)
								email.Delete();
							break;
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLineIf(App.TraceSwitch.TraceError, ex.Message + "\n" + ex.StackTrace, "TRACE");
				}
			} // endforeach

			AcceptChanges();
			mapiNotification = false;

			// Eudora specific
			if (Rows.Count == 0 && emailCount != 0 && Session.ClientApp == "Eudora")
			{
				Settings.AskUser(App.MainForm,
					"startEudora",
					"Your e-mail application has been closed. If you would still like to see your e-mails in Accomplice you must start your e-mail application again. Then, in less than 2 minutes your e-mails will be displayed in Accomplice.",
					"Warning",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		#endregion

		#region DataTable

		/// <summary>
		/// Keeps the cached EntryIDs in step when an e-mail row is deleted.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnRowDeleting(DataRowChangeEventArgs e)
		{	
			Email email = (Email)e.Row;
			// Deletes must go through Email.Delete or a MAPI notification, otherwise the client's
			// store and this table would diverge.
			if (!MapiNotification && !email.MapiNotification)
				throw new InvalidOperationException("Attempt to delete a MAPI related data object with DataRow.Delete. Please use the high level Delete method, e.g. Email.Delete.");

			lock (sync)
			{
				// Removing the ID keeps the next poll from reporting this message as deleted a
				// second time.
				int key = elemKeys.BinarySearch(Encoding.ASCII.GetString(email.EntryId));
				if (key >= 0)
					elemKeys.RemoveAt(key);
			}

			base.OnRowDeleting(e);
		}

		#endregion
    }
}
