/*
 * Runs the Confirmation form's Remove handler against a throwaway folder. MakeDataFolder builds a
 * unique temporary folder with one file at the top and another two levels down. ClickRemove points
 * the form's static data path at that folder and starts a timer that answers each message box that
 * appears. It then invokes the handler by reflection and returns the titles of the boxes in the
 * order they were answered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RemoveData;
using Xunit;

namespace Tests.RemoveData
{
	/// <summary>The delete job, run through Confirmation's own Remove button handler; the message boxes are answered by a timer.</summary>
	[Collection("WinForms")]
	public class DeleteDataTests
	{
		static string MakeDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "removedata_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "sub", "deeper"));
			File.WriteAllText(Path.Combine(dir, "top.txt"), "x");
			File.WriteAllText(Path.Combine(dir, "sub", "deeper", "inner.txt"), "y");
			return dir;
		}

		/// <summary>Clicks Remove with the data path set, answering each message box with the given result; returns the boxes' titles.</summary>
		static List<string> ClickRemove(Confirmation form, string dataPath, DialogResult answer)
		{
			typeof(Confirmation).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dataPath);
			var titles = new List<string>();
			var answered = new HashSet<Form>();
			// Forms already open are marked as answered, so the timer leaves them alone.
			foreach (Form f in Application.OpenForms) answered.Add(f);
			// A WinForms timer ticks on the UI thread, including while a modal box runs its own
			// message loop inside the handler, so the box can be answered from there.
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				var open = new List<Form>();
				// OpenForms is copied first because answering a box closes it and changes the
				// collection.
				foreach (Form f in Application.OpenForms) open.Add(f);
				foreach (Form f in open)
					if (f != form && f.Visible && answered.Add(f)) { titles.Add(f.Text); f.DialogResult = answer; }
			};
			timer.Start();
			try
			{
				// The handler is private, so it is called by reflection with a null sender.
				typeof(Confirmation).GetMethod("btnRemove_Click", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(form, new object[] { null, EventArgs.Empty });
			}
			finally { timer.Dispose(); }
			return titles;
		}

		[Fact]
		public void RemoveConfirmedDeletesTheFolderRecursivelyAndCloses()
		{
			string dir = MakeDataFolder();
			var form = new Confirmation();
			form.Show();
			List<string> titles = ClickRemove(form, dir, DialogResult.OK);
			// Answering OK deletes the folder with its nested files, then one more box appears
			// before the form closes itself.
			Assert.False(Directory.Exists(dir));
			Assert.Equal(new[] { "Confirm Deletion of All Accomplice Data", "Folder Removed" }, titles);
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void RemoveCancelledKeepsTheFolderAndTheForm()
		{
			string dir = MakeDataFolder();
			var form = new Confirmation();
			form.Show();
			try
			{
				List<string> titles = ClickRemove(form, dir, DialogResult.Cancel);
				// Cancel stops at the first box, and the deepest file is still there.
				Assert.True(File.Exists(Path.Combine(dir, "sub", "deeper", "inner.txt")));
				Assert.Equal(new[] { "Confirm Deletion of All Accomplice Data" }, titles);
				Assert.False(form.IsDisposed);
			}
			finally
			{
				// This test disposes the form and deletes the folder itself, since the handler
				// leaves both in place.
				form.Dispose();
				Directory.Delete(dir, true);
			}
		}
	}
}
