using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// A dashboard pane showing Outlook data. The data is read only once the check box is ticked,
	/// by the user or at start by the preferences (Dashboard.RefreshOutlookEnabled).
	/// </summary>
	public class OutlookCtlBase : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox chkView;
		private System.Windows.Forms.ToolTip toolTip;
		protected System.Windows.Forms.Panel pnlContents;
		private System.ComponentModel.IContainer components = null;

		public OutlookCtlBase()
		{
			InitializeComponent();
		}

		public string CheckBoxText
		{
			get { return chkView.Text; }
			set { chkView.Text = value; }
		}

		public string CheckBoxInfoText
		{
			get { return toolTip.GetToolTip(chkView); }
			set { toolTip.SetToolTip(chkView, value); }
		}

		public bool Checked
		{
			get { return chkView.Checked; }
			set { chkView.Checked = value; }
		}

		/// <summary>The name of the Outlook folder shown.</summary>
		public virtual string Folder
		{
			get { return ""; }
		}

		/// <summary>Fills the contents panel; called when the box is ticked.</summary>
		protected virtual void ShowContents()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.chkView = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pnlContents = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// chkView
			// 
			this.chkView.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkView.Name = "chkView";
			this.chkView.Size = new System.Drawing.Size(196, 20);
			this.chkView.TabIndex = 0;
			this.chkView.CheckedChanged += new System.EventHandler(this.chkView_CheckedChanged);
			// 
			// pnlContents
			// 
			this.pnlContents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlContents.Name = "pnlContents";
			this.pnlContents.TabIndex = 1;
			this.pnlContents.Visible = false;
			// 
			// OutlookCtlBase
			// 
			this.Controls.Add(this.pnlContents);
			this.Controls.Add(this.chkView);
			this.Name = "OutlookCtlBase";
			this.Size = new System.Drawing.Size(196, 148);
			this.ResumeLayout(false);
		}
		#endregion

		private void chkView_CheckedChanged(object sender, EventArgs e)
		{
			pnlContents.Visible = chkView.Checked;
			if (chkView.Checked)
				ShowContents();
		}
	}

	/// <summary>The e-mails of the chosen Outlook folder, in an EmailCtl.</summary>
	public class EmailMapiCtl : OutlookCtlBase
	{
		private EmailCtl emailCtl;

		public override string Folder
		{
			get { return emailCtl == null || App.SyncController == null ? "" : emailCtl.FolderName; }
		}

		protected override void ShowContents()
		{
			if (emailCtl != null || App.SyncController == null)
				return;
			App.SyncController.LoadEmails();
			emailCtl = new EmailCtl();
			emailCtl.Dock = DockStyle.Fill;
			pnlContents.Controls.Add(emailCtl);
			emailCtl.Init();
		}
	}

	/// <summary>
	/// Calendar events listed by start time: today's when Small, the coming week's when Large.
	/// </summary>
	public class CalendarCtl : OutlookCtlBase
	{
		public enum ViewSizes
		{
			Small,
			Large
		}

		private ViewSizes viewSize = ViewSizes.Small;
		private ListView lstEvents;

		public ViewSizes ViewSize
		{
			get { return viewSize; }
			set { viewSize = value; ShowEvents(); }
		}

		/// <summary>The calendar events shown (a table with Subject, StartTime, EndTime and IsRecurring), or null.</summary>
		protected virtual DataTable Events
		{
			get { return null; }
		}

		protected override void ShowContents()
		{
			if (lstEvents == null)
			{
				lstEvents = new ListView();
				lstEvents.Dock = DockStyle.Fill;
				lstEvents.View = View.Details;
				lstEvents.HeaderStyle = ColumnHeaderStyle.None;
				lstEvents.FullRowSelect = true;
				lstEvents.Columns.Add("", 80);
				lstEvents.Columns.Add("", 200);
				pnlContents.Controls.Add(lstEvents);
			}
			ShowEvents();
		}

		protected void ShowEvents()
		{
			DataTable events = Events;
			if (lstEvents == null || events == null)
				return;
			DateTime from = DateTime.Today, to = from.AddDays(viewSize == ViewSizes.Small ? 1 : 7);
			DataView view = new DataView(events, string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"StartTime < #{0:MM/dd/yyyy}# AND (EndTime >= #{1:MM/dd/yyyy}# OR IsRecurring)", to, from), "StartTime", DataViewRowState.CurrentRows);
			// A recurring event is listed at each of its occurrences in the range.
			List<KeyValuePair<DateTime, string>> shown = new List<KeyValuePair<DateTime, string>>();
			foreach (DataRowView row in view)
			{
				RecurrencePattern pattern = (row.Row as CalendarEvent)?.RecurrencePattern;
				string subject = row["Subject"] as string;
				if (pattern == null)
				{
					shown.Add(new KeyValuePair<DateTime, string>((DateTime)row["StartTime"], subject));
					continue;
				}
				// Occurrences are dates; each starts at the series' time of day, but a changed one is
				// given at its own start. Past the series' end, GetNextOccurrence gives its last date
				// again, or DateTime.MaxValue (also where the last occurrence was changed), either of
				// which ends the loop.
				TimeSpan start = pattern.StartTime - pattern.StartDate;
				VarianceData[] changed = pattern.Variances;
				for (DateTime after = from - (pattern.EndTime - pattern.StartDate), d, at;
					(d = pattern.GetNextOccurrence(after)) >= after && d != DateTime.MaxValue
					&& (at = Array.Exists(changed, v => !v.deleted && v.startDate == d) ? d : d + start) < to; after = d.AddTicks(1))
					shown.Add(new KeyValuePair<DateTime, string>(at, subject));
			}
			lstEvents.BeginUpdate();
			lstEvents.Items.Clear();
			foreach (KeyValuePair<DateTime, string> evt in shown.OrderBy(e => e.Key))
			{
				string when = viewSize == ViewSizes.Small ? evt.Key.ToShortTimeString() : string.Format("{0:ddd} {0:t}", evt.Key);
				lstEvents.Items.Add(new ListViewItem(new string[] { when, evt.Value }));
			}
			lstEvents.EndUpdate();
		}
	}

	/// <summary>The Outlook calendar read through MAPI.</summary>
	public class CalendarMapiCtl : CalendarCtl
	{
		public override string Folder
		{
			get { return "Calendar"; }
		}

		protected override DataTable Events
		{
			get { return App.SyncController == null ? null : App.SyncController.Calendar; }
		}

		protected override void ShowContents()
		{
			if (App.SyncController != null)
			{
				App.SyncController.Calendar.TableFilled -= new TableFilledEventHandler(Calendar_TableFilled);
				App.SyncController.Calendar.TableFilled += new TableFilledEventHandler(Calendar_TableFilled);
				App.SyncController.LoadCalendar();
			}
			base.ShowContents();
		}

		private void Calendar_TableFilled(object sender, TableFilledEventArgs e)
		{
			if (InvokeRequired)
				BeginInvoke(new MethodInvoker(ShowEvents));
			else
				ShowEvents();
		}
	}
}
