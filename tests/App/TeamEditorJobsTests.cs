/*
 * Drives the sharing of an activity through the activities list's team editor and its Team cell.
 * It reaches handlers and controls by their member-name strings and does not send real clicks.
 * Each test goes online, registers another user with the fixture, adds that user as a contact and
 * creates a fresh activity. The first test then follows the share out of the app: after
 * Send/Receive it polls the other user's inbound messages until one holds both the activity's name
 * and an activityShare element. The other two tests stop at the editor's member list and the Team
 * cell's text.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>Sharing through the activities list's team editor; the other user reads its mailbox through the client's SOAP proxy.</summary>
	[Collection("App")]
	public class TeamEditorJobsTests
	{
		readonly AppFixture app;
		public TeamEditorJobsTests(AppFixture app) { this.app = app; }

		[Fact]
		public void TeamEditorSharesAnActivityWithAContact()
		{
			app.Online();
			// The returned string is the other user's key, passed twice to the mailbox query
			// further down.
			string email = "erin.team@example.org", erin = app.Other(email, "Erin", "Elm", "erin");
			Controller.InheritedContact contact = app.AddContact(email);
			Controller.InheritedActivity activity = app.NewActivity("Shared in the team editor");
			app.UI(delegate
			{
				ActivitiesList list = Solnotec.App.MainForm.ActivitiesList;
				// The row menu's Share command runs first, and only then is the list's team editor
				// fetched to work on.
				Call(list, "HandleRowContextMenu", list.ActivityToRow(activity), "Row_Share");
				TeamEditor editor = (TeamEditor)Get(list, "dropdownTeamEditor");
				// The cast makes the contact array a single argument. Passed bare, an array of a
				// reference type could be taken as the whole argument list.
				Call(editor, "AddToTeam", (object)new[] { contact });
				Call(editor, "btnOK_Click", null, EventArgs.Empty);
			});
			// The Team cell shows the members' names.
			Assert.Equal("ann; erin;", app.UI(() => Solnotec.App.MainForm.ActivitiesList.ActivityToRow(activity).Cells["Team"].Text));
			// As after a restart, an empty Team cell is filled when its row is initialized.
			Assert.Equal("ann; erin;", app.UI(delegate
			{
				var row = Solnotec.App.MainForm.ActivitiesList.ActivityToRow(activity);
				// The cell was just cleared, so only the row's InitializeRow handling can fill in
				// the text read back.
				row.Cells["Team"].Value = DBNull.Value;
				row.Refresh(global::Infragistics.Win.UltraWinGrid.RefreshRow.FireInitializeRow);
				return row.Cells["Team"].Text;
			}));
			// The share leaves only on Send/Receive. Without it, the other user's mailbox never
			// gets the message the poll looks for.
			app.Click("Send/Receive");
			AppFixture.WaitFor(delegate
			{
				string[] messages, names;
				app.Server().GetAllInboundMessages1(erin, erin, out messages, out names);
				// A null array counts as no messages, so the poll keeps waiting instead of
				// throwing.
				return (messages ?? new string[0]).Any(m => m.Contains("Shared in the team editor") && m.Contains("<activityShare"));
			});
		}

		[Fact]
		public void TeamEditorAddsATypedAddress()
		{
			app.Online();
			app.Other("fay.typed@example.org", "Fay", "Fir", "fay");
			Controller.InheritedContact contact = app.AddContact("fay.typed@example.org");
			Controller.InheritedActivity activity = app.NewActivity("Typed into the team editor");
			app.UI(delegate
			{
				ActivitiesList list = Solnotec.App.MainForm.ActivitiesList;
				Call(list, "HandleRowContextMenu", list.ActivityToRow(activity), "Row_Share");
				TeamEditor editor = (TeamEditor)Get(list, "dropdownTeamEditor");
				Control box = (Control)Get(editor, "tebAdd");
				box.Focus();
				// Each key as the run loop hands it on: preprocessed (command keys), then to the box.
				foreach (char c in "fay.typed@example.org\r")
				{
					// Each character becomes two messages to the box's handle: a down message
					// carrying a Keys code (Enter for '\r', Keys.A for every other character) and
					// a second message carrying the character itself.
					Message down = Message.Create(box.Handle, 0x100, (IntPtr)(c == '\r' ? (int)Keys.Enter : (int)Keys.A), IntPtr.Zero), chr = Message.Create(box.Handle, 0x102, (IntPtr)c, IntPtr.Zero);
					// The down message goes through preprocessing first, where Enter can be taken
					// as a command key. Only if preprocessing does not report it processed does it
					// reach WndProc.
					if (box.PreProcessControlMessage(ref down) != PreProcessControlState.MessageProcessed) Call(box, "WndProc", down);
					// Enter sends no character message, so the address is closed by its key alone.
					if (c != '\r') Call(box, "WndProc", chr);
				}
				// The typed text must resolve to the contact added above, not merely appear in the
				// box.
				Assert.Contains(contact, (Controller.InheritedContact[])Call(editor, "GetTeamMembers", true));
				// The editor is left through Cancel, since only its member list is being checked.
				Call(editor, "btnCancel_Click", null, EventArgs.Empty);
			});
		}

		[Fact]
		public void TeamCellSharesWithATypedAddress()
		{
			app.Online();
			app.Other("quinn.cell@example.org", "Quinn", "Quill", "quinn");
			app.AddContact("quinn.cell@example.org");
			Controller.InheritedActivity activity = app.NewActivity("Typed into the Team cell");
			// The typed member is expected before the owner here, unlike the owner-first order the
			// editor gives.
			Assert.Equal("quinn; ann;", app.UI(delegate
			{
				ActivitiesList list = Solnotec.App.MainForm.ActivitiesList;
				var grid = (global::Infragistics.Win.UltraWinGrid.UltraGrid)Get(list, "grid");
				grid.ActiveCell = list.ActivityToRow(activity).Cells["Team"];
				grid.PerformAction(global::Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
				// Typed after the owner's name, then Enter ends the edit.
				RichTextBox box = (RichTextBox)Get(list, "TeamEditBox");
				box.AppendText(" quinn.cell@example.org");
				// Marks the box as changed, as typing would, before the edit ends.
				box.Modified = true;
				// Ending edit mode through the grid commits the typed text to the Team cell that
				// is read next.
				grid.PerformAction(global::Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
				return list.ActivityToRow(activity).Cells["Team"].Text;
			}));
		}
	}
}
