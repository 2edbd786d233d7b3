using System;
using System.Data;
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

		[Fact]
		public void TheSharedTreeUpgradeFailsOnANextPeerWithoutARelation()
		{
			// Upgrade 6 copies the owner's outline for each contact; a relation whose next peer has none is an error, not the outline's end.
			DataSet ds = new DataSet();
			Table(ds, "Activities", "Id", "ActivityBaseId", "Owner", "Created", "Modified").Rows.Add("a1", "b1", "me", null, null);
			ds.Tables["Activities"].Rows.Add("a2", "b2", "me", null, null);
			Table(ds, "ActivitiesShares", "ActivityBaseId", "ContactId");
			Table(ds, "Settings", "SettingsName", "StringValue").Rows.Add("IdentityId", "me");
			DataRow first = Table(ds, "ActivitiesRelations", "Id", "ActivityId", "ParentId", "NextPeerId", "FirstChildId", "Owner", "SharedTo").Rows.Add("r1", "a1", null, "a2", null, "me", null);
			MethodInfo setTreePosition = typeof(Upgrades).GetMethod("SetTreePosition", BindingFlags.NonPublic | BindingFlags.Static);
			Assert.Throws<TargetInvocationException>(() => setTreePosition.Invoke(null, new object[] { first, null, null, new System.Collections.Hashtable(), ds }));
		}

		static DataTable Table(DataSet ds, string name, params string[] columns)
		{
			DataTable table = ds.Tables.Add(name);
			foreach (string column in columns) table.Columns.Add(column);
			return table;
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
