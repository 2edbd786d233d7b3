using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Solnotec;
using Xunit;

namespace Tests.App
{
	/// <summary>Jobs of the Tools and Help menus: preferences, proxy, licence code, backups, feedback, About.</summary>
	[Collection("App")]
	public class PreferencesJobsTests
	{
		readonly AppFixture app;
		public PreferencesJobsTests(AppFixture app) { this.app = app; }

		static object Field(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (f != null) return f.GetValue(o);
			}
			return null;
		}

		/// <summary>
		/// Runs a user's work on the program's UI; the message boxes it shows meanwhile are read and closed.
		/// Returns their texts.
		/// </summary>
		List<string> Run(Action work)
		{
			List<string> said = new List<string>();
			Func<Form, bool> answer = delegate(Form f)
			{
				if (!f.Modal || !f.IsHandleCreated || f.InvokeRequired) return true;
				said.Add(Field(f, "msgbox_text") + "|" + f.Text);
				f.Close();
				return true;
			};
			// The work may run on this thread (Invoke runs in place when no thread owns the window), so its
			// dialogs are answered here too.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate { foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) answer(f); };
			timer.Start();
			app.Answer = answer;
			try { app.UI(work); }
			finally { app.Answer = null; timer.Dispose(); }
			return said;
		}

		/// <summary>Opens Tools › Preferences (the window the menu opens) and works in it.</summary>
		List<string> Preferences(Action<UserPreferencesFrm> work)
		{
			return Run(delegate
			{
				using (UserPreferencesFrm f = new UserPreferencesFrm())
				{
					f.Show();
					work(f);
				}
			});
		}

		/// <summary>Clicks a button of a window, on whatever page of it the button lies.</summary>
		static void Press(object form, string button)
		{
			typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field(form, button), new object[] { EventArgs.Empty });
		}

		int Settings(string name, string value)
		{
			app.Click("Force Save");
			return app.CountInDatabase(string.Format("SELECT COUNT(*) FROM Settings WHERE settingsName = '{0}' AND stringValue = '{1}'", name, value));
		}

		[Fact]
		public void PreferencesOfEveryPageAreStoredAndLoadedBack()
		{
			UserPreferences p = Solnotec.App.Preferences;
			int snooze = p.DefaultSnoozeDays;
			bool watermarks = p.ShowWatermarks, weekly = Solnotec.App.Checker.WeeklyBackupEnabled, editor = p.NewNoteInEditor;
			Preferences(delegate(UserPreferencesFrm f)
			{
				f.DefaultSnoozeDays = 9;               // Activities
				f.NewNoteInEditor = !editor;           // Notes
				f.BackupWeekly = !weekly;              // Automatic actions
				f.ShowWatermarks = !watermarks;        // Sights and sounds
				Press(f, "btnOK");
			});
			try
			{
				Assert.Equal(1, Settings("UserPreference.DefaultSnoozeDays", "9"));
				Assert.Equal(1, Settings("UserPreference.ShowWatermarks", (!watermarks).ToString()));
				Assert.Equal(!weekly, Solnotec.App.Checker.WeeklyBackupEnabled);
				// A restart loads them from the Settings table.
				app.UI(delegate { p.DefaultSnoozeDays = 1; p.NewNoteInEditor = editor; Solnotec.Settings.Load(p); });
				Assert.Equal(9, p.DefaultSnoozeDays);
				Assert.Equal(!editor, p.NewNoteInEditor);
			}
			finally
			{
				app.UI(delegate
				{
					p.DefaultSnoozeDays = snooze; p.ShowWatermarks = watermarks; p.NewNoteInEditor = editor;
					Solnotec.App.Checker.WeeklyBackupEnabled = weekly;
					Solnotec.Settings.Store();
				});
			}
		}

		[Fact]
		public void ResetAllPutsThePreferencesBackToTheirDefaults()
		{
			app.UI(delegate { Solnotec.App.Preferences.DefaultSnoozeDays = 6; Solnotec.Settings.Store(); });
			Preferences(delegate(UserPreferencesFrm f)
			{
				Assert.Equal(6, f.DefaultSnoozeDays);
				MethodInfo clicked = typeof(UserPreferencesFrm).GetMethod("lnkResetAll_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
				clicked.Invoke(f, new object[] { Field(f, "lnkResetAll"), null });
				Press(f, "btnOK");
			});
			Assert.Equal(1, Solnotec.App.Preferences.DefaultSnoozeDays);
			Assert.Equal(1, Settings("UserPreference.DefaultSnoozeDays", "1"));
		}

		[Fact]
		public void ResetMessageBoxesForgetsTheDontAskAgainAnswers()
		{
			// What AskUser keeps when "don't show again" is ticked.
			app.UI(delegate { Solnotec.App.Controller.Settings.StoreSetting("UserPreference.Answer.PrefTestQuestion", "Yes"); });
			Assert.Equal(1, Settings("UserPreference.Answer.PrefTestQuestion", "Yes"));
			Preferences(delegate(UserPreferencesFrm f) { Press(f, "btnResetMsgBoxes"); Press(f, "btnCancel"); });
			Assert.Equal(0, Settings("UserPreference.Answer.PrefTestQuestion", "Yes"));
		}
	}
}
