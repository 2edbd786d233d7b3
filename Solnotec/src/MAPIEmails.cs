/*
 * Keeps a DataTable of e-mail rows in step with one MAPI folder's contents table. FillImpl pages
 * through that table via the navigator and builds a MapiEmail row for each usable table row.
 * mapiNav_SyncObjectsChanged then applies the navigator's later add, change and delete
 * notifications to the same rows. The two paths share the row collection and the mapiNotification
 * flag, and FillImpl detaches the notification handler while it loads and reattaches it after a
 * load that completes. Setting FolderEid points the navigator at another folder and fills the
 * table again.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;

using Infra = Infragistics.Win.UltraWinGrid;

using MAPI33;

namespace Solnotec
{
	class MapiEmails : Emails, IEmailsDataTable
	{
		internal MapiEmails() 
		{
			// The mapiNav field initializer has already run by this point, so the navigator handed
			// to Settings is not null.
			Settings.Register(mapiNav);
		}

		internal MapiEmails(DataTable table)
			: base(table)
		{
			Settings.Register(mapiNav);
		}

		/// <summary>
		/// Static, so every MapiEmails instance reports the same feature set.
		/// </summary>
		internal static readonly SupportedFeatures supportedFeatures =
			SupportedFeatures.Open |
			SupportedFeatures.Delete |
			SupportedFeatures.GetRecipientList |
			SupportedFeatures.GetPlainTextBody |
			SupportedFeatures.DropItem |
			SupportedFeatures.LinkItem |
			SupportedFeatures.GetImportance |
			SupportedFeatures.GetFollowupFlag |
			SupportedFeatures.SetFollowupFlag |
			SupportedFeatures.GetFollowupFlagColor |
			SupportedFeatures.SetFollowupFlagColor |
			SupportedFeatures.GetRead |
			SupportedFeatures.SetRead |
			SupportedFeatures.GetUnRead |
			SupportedFeatures.SetUnRead;

		/// <summary>
		/// Set at the end of Dispose under the lock, so a second Dispose call returns at once
		/// without disposing the navigator or calling base.Dispose again.
		/// </summary>
		private bool disposed;
		private MapiNavigator mapiNav = 
			new MapiNavigator("Emails", SpecialFolder.Inbox, MapiEmail.getContTableTags);

		protected override void Dispose(bool disposing)
		{
			lock (sync)
			{
				if (disposed)
				{
					return;
				}

				if (disposing)
				{
					// Errors from disposing the navigator are swallowed so that base.Dispose still
					// runs and the table is still marked disposed.
					try
					{
						if (mapiNav != null)
						{
							mapiNav.Dispose();
						}
					}
					catch { }
				}

				base.Dispose(disposing);

				disposed = true;
			}
		}

		internal string FolderEid
		{
			get { return mapiNav.FolderEid; }
			set
			{
				mapiNav.FolderEid = value;
				// Fill runs right after the navigator switches, so the table is filled from the
				// newly selected folder.
				Fill();
			}
		}

		internal string StoreEid
		{
			get { return mapiNav.Store.EntryId; }
		}

		internal IMsgStore MapiStore
		{
			get { return mapiNav.MapiStore; }
		}

		internal IMAPIFolder MapiFolder
		{
			get { return mapiNav.MapiFolder; }
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			// Every row this table creates is a MapiEmail, which is what lets NewEmail's result be
			// cast to MapiEmail in FillImpl and in the notification handler.
			return new MapiEmail(builder);
		}

		internal new Email NewEmail()
		{
			return (Email) base.NewRow();
		}

		protected override Type GetRowType()
		{
			return typeof(MapiEmail);
		}

		internal new Email this[int index]
		{
			get { return (Email) Rows[index]; }
		}

		public override SupportedFeatures SupportedFeatures
		{
			get { return supportedFeatures; }
		}

		public override string FolderName
		{
			get { return mapiNav.FolderName; }
		}

		public override Folder Folder
		{
			get { return mapiNav.Folder; }
		}

		public override void Disconnect()
		{
			mapiNav.Disconnect();
		}

		protected override void FillImpl()
		{
			MapiTypes.Value[,] rows;
			MapiTypes.Value[] sourceRow;

			try
			{
				// protect the thread from concurrent access
				lock (sync)
				{
					// disable the notifications while we are loading
					mapiNav.SyncObjectsChanged -= new SyncObjectsChangedEventHandler(mapiNav_SyncObjectsChanged);
					mapiNotification = true;
					// The rows are cleared under the same lock that detaches the handler, so the
					// load starts from an empty table and notifications raised from here on are
					// not handled until loading ends.
					Rows.Clear();
				}

				// sourceRow is reused for every row; each copy overwrites its first
				// getContTableTags.Length slots before Populate reads it.
				sourceRow = new MapiTypes.Value[mapiNav.TocTags.Length];

				Trace.WriteLineIf(
					App.MapiTrace.TraceInfo,
					"Series of MAPI calls:\n" +
					"	mapiNav.Table.QueryRows(4, 0, out rows);",
					"MAPI TRACE");

				do
				{
					rows = null;

					Trace.WriteLineIf(
						App.MapiTrace.TraceVerbose,
						"calling: mapiNav.Table.QueryRows(4, 0, out rows)",
						"MAPI TRACE");
					// Each call asks for at most 4 rows. A failing code makes Call throw into the
					// outer catch, and the loop ends when a call returns no rows.
					if ((MapiException.Call(mapiNav.Table.QueryRows(4, (IMAPITable.FLAGS)0, out rows), mapiNav.Table)) &&
						(rows != null) &&
						(rows.Length > 0))
					{
						// rows is two-dimensional, so Length counts cells rather than rows: 4 rows
						// of 10 tag columns give Length 40, and 40 / 10 = 4 rows to walk.
						for (int i = 0; i < rows.Length/mapiNav.TocTags.Length; i++)
						{
							try
							{
								// AdviseSink trash sent via the net...
								if (rows[i, 0] is MapiTypes.MapiBinary)
								{

									for (int j = 0; j < MapiEmail.getContTableTags.Length; j++)
									{
										sourceRow[j] = rows[i, j];
									}

									MapiEmail email = (MapiEmail)NewEmail();

									if (email.Populate(sourceRow))
									{
										lock (sync)
										{
											AddEmail(email);
											// AcceptChanges marks the newly added row Unchanged,
											// so the initial load leaves no pending additions in
											// the table.
											email.AcceptChanges();
										}
									}
								}
							}
							catch (Exception ex)
							{
								// A row that fails to read is traced and skipped; the remaining
								// rows and pages still load.
								Trace.WriteLineIf(
									App.TraceSwitch.TraceError,
									string.Format(
									"Error reading e-mail data from MAPI: {0}\n{1}",
									ex.Message, ex.StackTrace),
									"EXCEPTION");
							}
						}
					}
				}
				while ((rows != null) && (rows.Length > 0));

				// enable the notifications again now that loading is done
				lock (sync)
				{
					mapiNav.SyncObjectsChanged += new SyncObjectsChangedEventHandler(mapiNav_SyncObjectsChanged);
					mapiNotification = false;
					// Only a load that reaches the end of the table sets Filled; an exception that
					// escapes the loop goes to the catch below, which sets Failed.
					state = SyncTableState.Filled;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(
					App.TraceSwitch.TraceError, 
					Util.GetAllExceptionMessages(ex), "TRACE");

				lock (sync)
				{
					mapiNotification = false;
					state = SyncTableState.Failed;
				}
			}

			// OnFilled is raised after both a completed and a failed load.
			OnFilled();
		}

		public override void Refresh()
		{
		}

		public override IAsyncResult BeginRefresh(AsyncCallback callBack, object state)
		{
			return null;
		}

		public override void EndRefresh(IAsyncResult ar)
		{
		}

		protected override void RefreshImpl()
		{
		}

		void mapiNav_SyncObjectsChanged(object sender, SyncObjectChangeEventArgs eventArgs)
		{
			MapiEmail email;
			MapiTypes.Value[] emailData;

			// Notifications may arrive on another thread. The handler re-posts itself to the main
			// form's thread with the same arguments and returns, so the row changes below run only
			// on that thread.
			if (App.MainForm.InvokeRequired)
			{
				App.MainForm.BeginInvoke(
					new SyncObjectsChangedEventHandler(mapiNav_SyncObjectsChanged),
					new object[] { sender, eventArgs });
				return;
			}

			// mapiNotification stays true while the whole batch is applied and is reset only after
			// AcceptChanges.
			mapiNotification = true;

			foreach (SyncObjectChangeDesc soc in eventArgs)
			{
				try
				{
					switch (soc.SyncObjectChangeType)
					{
						case SyncObjectChangeType.Added:
							emailData = (MapiTypes.Value[])soc.EmailData;
							// As in FillImpl, only data whose first value is binary becomes a row;
							// other data is ignored.
							if ((emailData.Length > 0) && (emailData[0] is MapiTypes.MapiBinary))
							{
								email = (MapiEmail)NewEmail();

								if (email.Populate(emailData))
								{
									AddEmail(email);
								}
							}

							break;

						case SyncObjectChangeType.Changed:

							emailData = (MapiTypes.Value[])soc.EmailData;
							if ((emailData.Length > 0) && (emailData[0] is MapiTypes.MapiBinary))
							{
								// A changed message that is not yet in the table is added as a new
								// row instead of being dropped.
								email = (MapiEmail)FindByInstanceKey(soc.InstanceKey);
								if (email != null)
								{
									email.Populate(emailData);
								}
								else
								{
									email = (MapiEmail)NewEmail();
									if (email.Populate(emailData))
									{
										AddEmail(email);
									}
								}
							}
							else if ((emailData == null) || (emailData.Length == 0))
							{
								// a work around for email delete event, since monitoring doe not produce
								// event stating an email was deleted. That's how we find out.

								if (soc.InstanceKey == null || soc.InstanceKey.Length == 0)
								{
									// if we are left with only one row in memory and there
									// is no more data in the table we assume that row was deleted
									// we don't allow this code to delete all rows, the leftover row
									// will be picked up by the MAPI connection
									if (Rows.Count == 1)
									{
										int cRows = 0;
										// Example: with one row left, GetRowCount returning OK
										// with 0 deletes that row; any other count, or a call that
										// does not return OK, removes nothing.
										if (MAPI33.Error.OK == mapiNav.Table.GetRowCount(out cRows))
										{
											if (cRows == 0)
											{
												Rows[0].Delete();
											}
										}
									}
								}
							}

							break;

						case SyncObjectChangeType.Deleted:

							email = (MapiEmail)FindByInstanceKey(soc.InstanceKey);
							if (email != null)
							{
								// The row itself is deleted (MapiEmail.Delete would move the message again); AcceptChanges after the loop removes it from Rows.
								((DataRow)email).Delete();
							}

							break;
					}
				}
				catch (Exception ex)
				{
					// An exception in one change is traced, and the rest of the batch is still
					// applied.
					Trace.WriteLineIf(
						App.TraceSwitch.TraceError,
						ex.Message + "\n" + ex.StackTrace,
						"EXCEPTION");
				}
			}

			// Commits the whole batch: rows marked deleted leave Rows, and added or repopulated
			// rows become Unchanged.
			AcceptChanges();

			mapiNotification = false;
		}
	}
}
