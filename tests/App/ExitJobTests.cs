using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace Tests.App
{
	/// <summary>
	/// File › Exit closes the main window (MainForm.ReallyClose), which ends the program. The program in
	/// the tests' own process must stay up, so this runs a second copy, as its own process, on a copy of
	/// the registered profile, and closes its window as the window manager does on a user's close.
	/// </summary>
	[Collection("App")]
	public class ExitJobTests
	{
		readonly AppFixture app;
		public ExitJobTests(AppFixture app) { this.app = app; }

		[Fact]
		public void ExitStoresTheSettingsAndEndsTheProcess()
		{
			string database = ExitACopy("exit");
			Assert.Equal(1, Convert.ToInt32(Sql(database, "SELECT COUNT(*) FROM Settings WHERE settingsName = 'AppSetting.FormSize'")));
		}

		[Fact]
		public void TheWindowKeepsTheSizeStoredAtTheLastExit()
		{
			string database = ExitACopy("size", "INSERT INTO Settings (settingsName, stringValue) VALUES ('AppSetting.FormSize', '1108,807')");
			Assert.Equal("1108,807", Sql(database, "SELECT stringValue FROM Settings WHERE settingsName = 'AppSetting.FormSize'"));
		}

		/// <summary>Starts a copy on a copy of the profile (no stored size, then this SQL), closes its window and waits for it to end; gives its database.</summary>
		string ExitACopy(string name, params string[] sql)
		{
			app.Click("Force Save");
			string profile = Path.Combine(app.Root, name + "-profile");
			Copy(Path.Combine(app.Root, "profile"), profile);
			string database = Path.Combine(profile, "Default", "data", "userdata.fdb");
			// The copy's user is named apart from the first program's, it reaches no server (the first
			// program's messages stay the first program's), and the welcome screen stays shut.
			Sql(database, "UPDATE Settings SET stringValue = 'http://127.0.0.1:9/AccompliceService/UserService.asmx' WHERE settingsName = 'ServerUri'");
			Sql(database, "UPDATE Contacts SET Alias = 'exit' WHERE Alias = 'ann'");
			Sql(database, "DELETE FROM Settings WHERE settingsName IN ('AppSetting.FormSize', 'UserPreference.ShowWelcomeScreen')");
			Sql(database, "INSERT INTO Settings (settingsName, stringValue) VALUES ('UserPreference.ShowWelcomeScreen', 'False')");
			foreach (string line in sql) Sql(database, line);

			string exe = Path.Combine(Path.GetDirectoryName(typeof(ExitJobTests).Assembly.Location), "..", "AccompliceApp", "AccompliceApp.exe");
			using (Process program = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + profile + "\"") { UseShellExecute = false }))
			{
				IntPtr display = XOpenDisplay(null);
				IntPtr window = IntPtr.Zero;
				for (int i = 0; i < 240 && window == IntPtr.Zero && !program.HasExited; i++)
				{
					Thread.Sleep(500);
					window = FindWindow(display, " - exit");
				}
				Assert.NotEqual(IntPtr.Zero, window);
				Thread.Sleep(2000);
				Close(display, window);
				Assert.True(program.WaitForExit(60000), "the program did not end");
			}
			return database;
		}

		static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string folder in Directory.GetDirectories(from)) Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
		}

		static object Sql(string database, string sql)
		{
			using (FbConnection connection = Solnotec.Persistor.NewConnection(database))
			{
				connection.Open();
				return new FbCommand(sql, connection).ExecuteScalar();
			}
		}

		// The close request a window manager sends (WM_DELETE_WINDOW), through Xlib.
		[StructLayout(LayoutKind.Sequential, Size = 192)]
		struct XClientMessageEvent
		{
			public int type; public IntPtr serial; public int send_event; public IntPtr display; public IntPtr window;
			public IntPtr message_type; public int format; public IntPtr l0, l1, l2, l3, l4;
		}

		[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
		[DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
		[DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
		[DllImport("libX11.so.6")] static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
		[DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
		[DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XClientMessageEvent e);
		[DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);

		/// <summary>The top-level window whose title is the program's, for the user this ends with.</summary>
		static IntPtr FindWindow(IntPtr display, string userSuffix)
		{
			XQueryTree(display, XDefaultRootWindow(display), out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
			for (int i = 0; i < count; i++)
			{
				IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size);
				if (XFetchName(display, window, out IntPtr name) != 0 && name != IntPtr.Zero && Marshal.PtrToStringAnsi(name).StartsWith("Accomplice") && Marshal.PtrToStringAnsi(name).EndsWith(userSuffix))
					return window;
			}
			return IntPtr.Zero;
		}

		static void Close(IntPtr display, IntPtr window)
		{
			XClientMessageEvent e = new XClientMessageEvent { type = 33, send_event = 1, display = display, window = window,
				message_type = XInternAtom(display, "WM_PROTOCOLS", false), format = 32, l0 = XInternAtom(display, "WM_DELETE_WINDOW", false) };
			XSendEvent(display, window, false, IntPtr.Zero, ref e);
			XFlush(display);
		}
	}
}
