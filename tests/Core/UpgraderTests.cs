using System;
using System.IO;
using System.Reflection;
using FirebirdSql.Data.FirebirdClient;
using Solnotec;
using Xunit;

namespace Tests.Core
{
	/// <summary>Upgrades a database of its own, apart from the running program (the upgrade swaps database files).</summary>
	public class UpgraderTests
	{
		[Fact]
		public void ANewDatabaseRecordsTheNewestUpgradeAndAnOlderOneRunsTheStepsAboveItsId()
		{
			string folder = Path.Combine(Path.GetTempPath(), "upgrade-" + Guid.NewGuid().ToString("N"));
			// The profile's folders (the upgrade log goes to its log folder) are this test's own.
			Settings.Init(folder);
			Persistor persistor = new Persistor(Path.Combine(folder, "userdata.fdb"));
			persistor.CreateDB(true);
			new Upgrader(persistor).Upgrade();
			Assert.Equal(13, Scalar(persistor, "SELECT intValue FROM Settings WHERE settingsName = 'LastAppliedUpgradeId'", null));

			// An outlook sync written by an older version carries a stale hash, which upgrade 13 recomputes.
			byte[] entryId = { 0, 1, 2, 3, 250 };
			Scalar(persistor, "INSERT INTO OutlookSyncs (Id, EntryId, HashEntryId) VALUES (1, @entry, 0)", entryId);
			Scalar(persistor, "UPDATE Settings SET intValue = 12 WHERE settingsName = 'LastAppliedUpgradeId'", null);
			// The program asks before it upgrades; the answer is OK.
			System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
			string asked = null;
			answer.Tick += delegate
			{
				foreach (System.Windows.Forms.Form form in new System.Collections.ArrayList(System.Windows.Forms.Application.OpenForms))
					if (form.Text == "Upgrade") { asked = form.Text; form.DialogResult = System.Windows.Forms.DialogResult.OK; }
			};
			answer.Start();
			typeof(Solnotec.App).GetMethod("Upgrade", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { persistor });
			answer.Dispose();
			Assert.Equal("Upgrade", asked);
			Assert.Equal(13, Scalar(persistor, "SELECT intValue FROM Settings WHERE settingsName = 'LastAppliedUpgradeId'", null));
			Assert.Equal(ByteArrayExt.GetHashCode(entryId), Scalar(persistor, "SELECT HashEntryId FROM OutlookSyncs WHERE Id = 1", null));
		}

		static object Scalar(Persistor persistor, string sql, byte[] entry)
		{
			using (FbConnection connection = Persistor.NewConnection(persistor.databasePath))
			{
				connection.Open();
				FbCommand command = new FbCommand(sql, connection);
				if (entry != null) command.Parameters.Add("@entry", FbDbType.Binary).Value = entry;
				return command.ExecuteScalar();
			}
		}
	}
}
