/*
 * Upgrade steps that reshape an existing Firebird database in place, each a static method taking
 * Upgrader.UpgradeResources. Most of them open the resource's connection and start one
 * transaction. They load whole tables into a DataSet through FbDataAdapter, rewrite rows in
 * memory, write them back with adapter commands and commit, rolling back and rethrowing on
 * failure. The steps fill derived columns (plain note text, TreeOrder, entry-id hashes), add rows
 * (copies of shared activities, relation rows, filter lists read from files) and renumber objects
 * with integer local ids that GenerateLocalIds hands out in steps of 100 from a per-table seed.
 * Later steps such as ConvertFiltersToIntIds, PopulateCommsTable and RepopulateCommsFromShares
 * read those tempId values, so GenerateLocalIds has to run before them.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using System.Globalization;

using FirebirdSql.Data.FirebirdClient;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;

namespace Solnotec
	{

	/// <summary>
	/// Summary description for Upgrades.
	/// </summary>
	public class Upgrades
		{
		/// <summary>
		/// Empty static constructor; the class keeps no static state, and each step opens and
		/// closes its own connection.
		/// </summary>
		static Upgrades()
			{
			}

		/// <summary>
		/// Ignores res and throws on every call, so any step sequence that includes it stops at
		/// that point with this message.
		/// </summary>
		public static void AbortForTesting(Upgrader.UpgradeResources res)
			{
			throw new Exception("Aborting -- for use during testing");
			}

		/// <summary>
		/// Populates the ContentsText field of every Note in db
		/// with the text of the Rtf in the Contents field.
		/// </summary>
		/// <param name="res"></param>
		public static void PopulateNoteTextContents(Upgrader.UpgradeResources res)
			{
			// The RichTextBox serves only as an RTF-to-plain-text converter: assigning Rtf parses
			// the markup, and Text then returns the bare characters. The one control is reused for
			// every note.
			RichTextBox rtb = new RichTextBox();
			FbConnection conn = Persistor.NewConnection();
			conn.Open();
				
			DataSet ds = new DataSet();
			
			string updStr = "SELECT * FROM Notes";
			FbDataAdapter daNotes = new FbDataAdapter(updStr,conn);
			// Loads every note into ds.Tables[0]. The UpdateCommand is attached only after the
			// rows have been changed, because nothing is sent to the database until Update is
			// called.
			daNotes.Fill(ds);
		
			foreach (DataRow dr in ds.Tables[0].Rows)
				{
				string rtf = dr["Contents"].ToString();
				// A Contents value that is not valid RTF makes the Rtf setter throw an
				// ArgumentException, which leaves the method before any row has been written.
				rtb.Rtf = rtf;
				// Assigning the column marks the row Modified, so Update below sends one UPDATE
				// for every note, even where the text did not change.
				dr["ContentsText"] = rtb.Text;
				}
			updStr = "UPDATE Notes" + 
				" SET ContentsText = @ContentsText" +
				" WHERE Id = @Id"
				;
			daNotes.UpdateCommand = new FbCommand(updStr,conn);
			// Size 0 plus the source column name means each row's ContentsText value is bound at
			// Update time. @Id binds the row's Id as a 32-character CHAR, the length of a Guid
			// written in "N" format.
			daNotes.UpdateCommand.Parameters.Add("@ContentsText",FbDbType.VarChar,0,"ContentsText");
			daNotes.UpdateCommand.Parameters.Add("@Id",FbDbType.Char,32,"Id");
			daNotes.Update(ds);

			}
		

		/// <summary>
		/// If exactly one Activity exists with a given ActivityBaseId, populate
		/// two more for the Activity's Owner's and Requestor's "versions" of 
		/// that Activity.  Also assure that the original 1 (the one with no "version"
		/// information) is the Owher's.  All 3 show up in the "My Widget" view
		/// and the "Selected Contacts" view.
		/// </summary>
		/// <param name="res"></param>
		public static void CreateForeignObserverVersions(Upgrader.UpgradeResources res)
			{
			FbConnection conn = Persistor.NewConnection();
			FbDataAdapter dataAdapter = new FbDataAdapter();
			FbDataAdapter dataAdapterShares = new FbDataAdapter();
			FbDataAdapter dataAdapterRelations = new FbDataAdapter();
			FbDataAdapter dataAdapterSettings = new FbDataAdapter();
			
			conn.Open();
			// All four selects and the final insert run in one transaction, so the reads and the
			// new rows are committed or rolled back together.
			FbTransaction trans = conn.BeginTransaction();
			dataAdapter.SelectCommand = new FbCommand("SELECT * FROM Activities",conn,trans);
			// The command builder derives an INSERT from the Activities select; it is turned into
			// the InsertCommand only after the new rows exist.
			FbCommandBuilder insertBuilder = new FbCommandBuilder(dataAdapter);
			dataAdapterShares.SelectCommand = new FbCommand("SELECT * FROM ActivitiesShares",conn,trans);
			dataAdapterRelations.SelectCommand = new FbCommand("SELECT * FROM ActivitiesRelations",conn,trans);
			dataAdapterSettings.SelectCommand = new FbCommand("SELECT * FROM Settings",conn,trans);
			
			DataSet ds = new DataSet();
			dataAdapter.Fill(ds,"Activities");
			dataAdapterShares.Fill(ds,"ActivitiesShares");
			dataAdapterRelations.Fill(ds,"ActivitiesRelations");
			dataAdapterSettings.Fill(ds,"Settings");
			
			DataTable tblActivities = ds.Tables["Activities"];
			DataTable tblActivitiesShares = ds.Tables["ActivitiesShares"];
			DataTable tblActivitiesRelations = ds.Tables["ActivitiesRelations"];
			DataTable tblSettings = ds.Tables["Settings"];
			
			// Indexed view keyed on ActivityBaseId, then Owner; Find takes the key values in that
			// order. Because it tracks CurrentRows, rows added below become findable too, so a
			// second share row for the same base and contact finds the copy just made instead of
			// adding another.
			DataView dvActivity = new DataView(tblActivities,"", "ActivityBaseId, Owner", DataViewRowState.CurrentRows);
			DataRow[] rows = tblActivities.Select("", "LocalId DESC");
			// New copies take LocalIds after the current maximum. With a highest LocalId of 57,
			// the first copy gets 58 and the next 59; an empty table starts at 1.
			int localId = rows.Length == 0?1:(int)rows[0]["LocalId"] + 1;
			
			// Requires a Settings row named IdentityId, or the [0] index throws. Its stringValue
			// is the local user's contact id, which is the Owner of the original activity that
			// serves as the template.
			string strLocalOwner = tblSettings.Select("SettingsName = 'IdentityId'")[0]["stringValue"].ToString();
			// Keeps only share rows with these RoleType and Acceptance values whose contact is
			// someone other than the local user. The id is placed inside quotes in the filter
			// text.
			string strFilter = string.Format("RoleType = 1 AND Acceptance = 3 AND ContactId <> '{0}'",
							strLocalOwner);
			DataRow[] sharedWith = tblActivitiesShares.Select(strFilter);
			
			foreach ( DataRow shareRow in sharedWith )
				{
				string strProxyOwner = shareRow["ContactId"].ToString();
				string strBaseId = shareRow["ActivityBaseId"].ToString();
				
				int foundProxyRow = dvActivity.Find(new object[]{strBaseId,strProxyOwner});
				
				// -1 means this contact has no Activities row for the base yet, which is the only
				// case that creates a copy.
				if ( foundProxyRow  == -1 )
					{
					// Locates the local user's row for the same base; its column values are the
					// template for the contact's copy.
					int foundOwnerRow = dvActivity.Find(new object[]{shareRow["ActivityBaseId"],strLocalOwner});
					
					DataRow oActivityOwner = dvActivity[foundOwnerRow].Row;
					DataRow oActivityProxy = tblActivities.NewRow();
					// Copies every column first and then overwrites the ones that must differ.
					// These are a fresh 32-character Id, the next LocalId, the contact as Owner,
					// cleared plate and sync fields, and FYISource and MyCopyId pointing back to
					// the template's owner and row.
					oActivityProxy.ItemArray = oActivityOwner.ItemArray;
					oActivityProxy["Id"] = System.Guid.NewGuid().ToString("N");
					oActivityProxy["LocalId"] = localId++;
					oActivityProxy["OnMyPlate"] = 0;
					oActivityProxy["OnMyPlateDate"] = System.DBNull.Value;
					oActivityProxy["Created"] = DateTime.Now;
					oActivityProxy["Modified"] = DateTime.Now;
					oActivityProxy["Editable"] = false;
					oActivityProxy["Owner"] = strProxyOwner;
					oActivityProxy["OriginalId"] = (oActivityOwner["OriginalId"]);
					oActivityProxy["FYISource"] = oActivityOwner["Owner"];
					oActivityProxy["MyCopyId"] = oActivityOwner["Id"];
					oActivityProxy["SyncState"] = 0;
					oActivityProxy["SyncReason"] = 0;
					oActivityProxy["Tentative"] = false;
					tblActivities.Rows.Add(oActivityProxy);
					// One log entry per created copy, naming the contact and the activity base.
					res.Upgrader.AddLogEntry(string.Format("CreateForeignObserverVersions: Going to insert {0}'s version of {1}",
						strProxyOwner,
						strBaseId));
					}
				}

			// Tree orders are recomputed after the copies are added, so each new row gets a
			// TreeOrder built from its own LocalId and its relation parents before it is inserted.
			Upgrades.RecalculateAllTreeOrders(tblActivities,tblActivitiesRelations);
			try
				{
				dataAdapter.InsertCommand = insertBuilder.GetInsertCommand();
				// Update sends an INSERT for each Added row through the generated command; commit
				// follows only if every insert succeeded.
				dataAdapter.Update(tblActivities);
				trans.Commit();
				}
			catch( Exception e)
				{
				// Any failure rolls back the transaction, so none of the copies is kept, and the
				// exception is passed on to the caller.
				trans.Rollback();
				throw e;
				}
			finally
				{
				conn.Close();
				}
			}

		/// <summary>
		/// Removes the primary keys on the Settings and OutlookSync tables because
		/// in Accomplice PocketPC, they don't do anything, and also we could 
		/// potentially have different settings (for the same Settings Name) on a
		/// local Pocket. (OutlookSync doesn't have primary key in XCE, but does in
		/// XPC, so we've had trouble upgrading the XPC from XCE, so we're going to drop
		/// it in XPC.)
		/// </summary>
		/// <param name="res"></param>
		public static void DropPrimaryKey(Upgrader.UpgradeResources res, string tableName)
			{
			// Uses the resource's shared connection and opens and closes it here, so it must be
			// closed when the step starts.
			FbConnection conn = res.UpgradePersistor.Connection;
			FbTransaction trans = null;
			try
				{
				conn.Open();
				trans = conn.BeginTransaction();
				string constraintName = null;
				using (FbCommand getConstraintNameCommand = conn.CreateCommand())
					{
					try
						{
						// Reads the key's constraint name from Firebird's system table.
						// RDB$RELATION_NAME holds unquoted table names in uppercase, which is why
						// the callers pass "SETTINGS" and "OUTLOOKSYNCS".
						getConstraintNameCommand.CommandText =
							"select RDB$CONSTRAINT_NAME from RDB$RELATION_CONSTRAINTS where RDB$CONSTRAINT_TYPE='PRIMARY KEY' and RDB$RELATION_NAME=@tableName";
						getConstraintNameCommand.Parameters.Add("@tableName", FbDbType.VarChar).Value = tableName;
						getConstraintNameCommand.Transaction = trans;
						// ExecuteScalar gives null when the table has no primary key constraint.
						constraintName = (string)getConstraintNameCommand.ExecuteScalar();
						}
					catch
						{
						}
					// A failed lookup is swallowed and leaves constraintName null, which skips the
					// drop. System-table names are blank-padded CHAR values, so the name is
					// trimmed before it goes into the ALTER statement.
					if (constraintName != null) constraintName = constraintName.Trim();
					}
				// With no key found, the method still commits the empty transaction and returns
				// normally, so a second run finds nothing and changes nothing.
				if (constraintName != null && constraintName.Length != 0)
					{
					using (FbCommand dropConstraint = conn.CreateCommand())
						{
						// The table and constraint names are formatted into the DDL text, because
						// identifiers cannot be passed as command parameters.
						dropConstraint.CommandText = string.Format("alter table {0} drop constraint {1}"
							, tableName, constraintName);
						dropConstraint.Transaction = trans;
						dropConstraint.ExecuteNonQuery();
						}
					}
				trans.Commit();
				}
			catch
				{
				// trans stays null only if Open or BeginTransaction failed, in which case there is
				// nothing to roll back.
				if (trans != null)
					{
					trans.Rollback();
					}
				throw;
				}
			finally
				{
				if (trans != null)
					{
					trans.Dispose();
					}
				conn.Close();
				}
			}

		public static void DropSettingsPrimaryKey(Upgrader.UpgradeResources res)
			{
			// Both wrappers pass the uppercase table name that the system-table lookup needs.
			DropPrimaryKey(res, "SETTINGS");
			}

		public static void DropOutlookSyncsPrimaryKey(Upgrader.UpgradeResources res)
			{
			DropPrimaryKey(res, "OUTLOOKSYNCS");
			}

		/// <summary>
		/// Formats a LocalId as a zero-padded six-character segment; for example, 42 gives
		/// "000042". PadLeft never shortens, so only ids up to 999999 produce exactly six
		/// characters, and the six-character slicing in TreeOrderToActivitiesRelations depends on
		/// that.
		/// </summary>
		private static string FormatTreeOrderSubstring(int localId)
			{
			return localId.ToString().PadLeft(6, '0');
			}

		/// <summary>
		/// Gives each activity a TreeOrder made of its ancestors' segments followed by its own, so
		/// sorting one owner's activities by TreeOrder lists the tree depth first. Relations link
		/// ParentId to ChildId within one Owner, and both are matched against the activities'
		/// ActivityBaseId.
		/// </summary>
		public static void RecalculateAllTreeOrders(DataTable activities, DataTable activitiesRelations)
			{
			DataView dvActivitiesRelationsByParentOwner = new DataView(activitiesRelations
				, ""
				, "ParentId, Owner"
				, DataViewRowState.CurrentRows
				);
			DataView dvActivitiesByIdOwner = new DataView(activities
				, ""
				, "ActivityBaseId, Owner"
				, DataViewRowState.CurrentRows
				);

			// A fresh Guid serves as a marker that no stored TreeOrder can equal. Every activity
			// that appears as the child of some relation is first stamped with it, so the rows
			// left unstamped are the roots.
			string strNullTreeOrder = System.Guid.NewGuid().ToString("N");
			foreach (DataRow drActivityRelation in activitiesRelations.Rows)
				{

				// check to see if there is a child
				int iFound = dvActivitiesByIdOwner.Find(new object[] { drActivityRelation["ChildId"], drActivityRelation["Owner"] });
				if (iFound != -1)
					{
					DataRow drActivity = dvActivitiesByIdOwner[iFound].Row;
					drActivity["TreeOrder"] = strNullTreeOrder;
					}

				}
			{

				// Roots are the rows without the marker, including those whose TreeOrder is null,
				// since a <> comparison with null matches nothing. Example: root LocalId 12 gets
				// "000012", its child with LocalId 7 gets "000012000007", and that child's child
				// with LocalId 3 gets "000012000007000003".
				DataRow[] activityRows = activities.Select(string.Format("TreeOrder <> '{0}' OR TreeOrder IS NULL", strNullTreeOrder));
				foreach (DataRow drActivity in activityRows)
					{
					drActivity["TreeOrder"] = FormatTreeOrderSubstring((int)drActivity["LocalId"]);
					// The recursion overwrites the marker on every child reachable from a root. An
					// activity whose chain of parents never reaches a root keeps the marker as its
					// TreeOrder.
					SetChildrenTreeOrder(drActivity, dvActivitiesRelationsByParentOwner, dvActivitiesByIdOwner);
					}



				}
			}


		/// <summary>
		/// Finds all relations whose ParentId and Owner equal the parent's ActivityBaseId and
		/// Owner, and resolves each ChildId to the activity of the same Owner. It prefixes that
		/// child's segment with the parent's full TreeOrder, then recurses; children with no
		/// matching activity are skipped, and recursion depth equals tree depth.
		/// </summary>
		private static void SetChildrenTreeOrder(DataRow parent
			, DataView relationByParentBaseOwner
			, DataView activityByBaseOwner)
			{
			DataRowView[] childrenRelationships = relationByParentBaseOwner.FindRows(new object[] { parent["ActivityBaseId"], parent["Owner"] });
			foreach (DataRowView drv in childrenRelationships)
				{
				int iFound = activityByBaseOwner.Find(new object[] { drv.Row["ChildId"], drv.Row["Owner"] });
				if (iFound != -1)
					{
					DataRow child = activityByBaseOwner[iFound].Row;
					child["TreeOrder"] = parent["TreeOrder"] + FormatTreeOrderSubstring((int)child["LocalId"]);
					SetChildrenTreeOrder(child, relationByParentBaseOwner, activityByBaseOwner);
					}
				}
			}



		/// <summary>
		/// Move XML stored Activities Filters to Database
		/// </summary>
		/// <param name="res"></param>
		public static void MoveXmlActivitiesFiltersToDatabase(Upgrader.UpgradeResources res)
			{
			// Reads every *.xml file in Settings.FiltersPath into a new FilterLists row and
			// inserts them all in one transaction; existing rows are left as they are.
			FbConnection conn = res.UpgradePersistor.Connection;
			conn.Open();
			FbTransaction trans = conn.BeginTransaction();
			string selStr = "SELECT * FROM FilterLists";
			FbDataAdapter filterAdapter = new FbDataAdapter();
			filterAdapter.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder filterBuilder = new FbCommandBuilder(filterAdapter);
			DataSet ds = new DataSet();
			filterAdapter.Fill(ds, "FilterLists");
			
			DataTable tblFilterLists = ds.Tables["FilterLists"];
			string[] fileNames = Directory.GetFiles(
				Settings.FiltersPath,
				"*.xml");
			// Sorting the paths makes DisplayOrder follow file name order.
			Array.Sort(fileNames);

			int displayOrder = 0;
			if (tblFilterLists.Rows.Count > 0)
				{
				tblFilterLists.DefaultView.Sort = "DisplayOrder";
				// New rows continue after the highest existing DisplayOrder: if the largest is 4,
				// the first file gets 5. An empty table starts at 0.
				displayOrder = (int)(tblFilterLists.DefaultView[tblFilterLists.DefaultView.Count - 1]["DisplayOrder"]) + 1;
				}

			foreach (string strFileName in fileNames)
				{
				DataRow drow = tblFilterLists.NewRow();
				drow["Id"] = Controller.MakeGuid();
				string name = Util.FileNameToString(Path.GetFileNameWithoutExtension(strFileName));
				// A file whose converted name is "(Last Settings)" is skipped. Its row was created
				// but never added, so it is discarded without using up a DisplayOrder value.
				if (name == "(Last Settings)")
					{
					continue;
					}
				drow["Name"] = name;
				
				DateTime create = File.GetCreationTime(strFileName);
				DateTime mod = File.GetLastWriteTime(strFileName);
				// Modified is held at or after Created, so a last-write time earlier than the
				// creation time is raised to the creation time.
				if (mod < create)
					{
					mod = create;
					}
				drow["Created"] = create;
				drow["Modified"] = mod;
				drow["DisplayOrder"] = displayOrder++;
				StreamReader reader = File.OpenText(strFileName);
				// The entire file text becomes Contents, and DefaultContents is set to an empty
				// string.
				drow["Contents"] = reader.ReadToEnd();
				drow["DefaultContents"] = "";
				tblFilterLists.Rows.Add(drow);
				}
			// Only an insert command is generated, so Update sends the Added rows and nothing
			// else.
			filterAdapter.InsertCommand = filterBuilder.GetInsertCommand();
			filterAdapter.Update(ds, "FilterLists");

			trans.Commit();

			conn.Close();
			}



		/// <summary>
		/// This function sets the TreeOrder property for all rows in the given data table.
		/// This sets the TreeOrder to match the position of the Activity in the TreeView on 
		/// Sidekick.
		/// </summary>
		/// <param name="activities"></param>
		/// <param name="activitiesRelations"></param>
		public static void RecalculateAllTreeOrders2(DataTable activities, DataTable activitiesRelations)
			{
			DataView dvActivitiesRelationsByParentOwner = new DataView(activitiesRelations
				, ""
				, "ParentId, Owner"
				, DataViewRowState.CurrentRows
				);
			DataView dvActivitiesByIdOwner = new DataView(activities
				, ""
				, "ActivityBaseId, Owner"
				, DataViewRowState.CurrentRows
				);

			// Same marker-then-roots algorithm as RecalculateAllTreeOrders, except that a
			// relation's child is read from its ActivityId column instead of ChildId.
			string strNullTreeOrder = System.Guid.NewGuid().ToString("N");
			foreach (DataRow drActivityRelation in activitiesRelations.Rows)
				{

				// check to see if there is a child
				int iFound = dvActivitiesByIdOwner.Find(new object[] { drActivityRelation["ActivityId"], drActivityRelation["Owner"] });
				if (iFound != -1)
					{
					DataRow drActivity = dvActivitiesByIdOwner[iFound].Row;
					drActivity["TreeOrder"] = strNullTreeOrder;
					}

				}
			{
				DataRow[] activityRows = activities.Select(string.Format("TreeOrder <> '{0}' OR TreeOrder IS NULL", strNullTreeOrder));
				foreach (DataRow drActivity in activityRows)
					{
					drActivity["TreeOrder"] = FormatTreeOrderSubstring((int)drActivity["LocalId"]);
					SetChildrenTreeOrder2(drActivity, dvActivitiesRelationsByParentOwner, dvActivitiesByIdOwner);
					}

				}
			}

		/// <summary>
		/// Same recursion as SetChildrenTreeOrder, resolving each child through the relation's
		/// ActivityId column.
		/// </summary>
		private static void SetChildrenTreeOrder2(DataRow parent
			, DataView relationByParentBaseOwner
			, DataView activityByBaseOwner)
			{
			DataRowView[] childrenRelationships = relationByParentBaseOwner.FindRows(new object[] { parent["ActivityBaseId"], parent["Owner"] });
			foreach (DataRowView drv in childrenRelationships)
				{
				int iFound = activityByBaseOwner.Find(new object[] { drv.Row["ActivityId"], drv.Row["Owner"] });
				if (iFound != -1)
					{
					DataRow child = activityByBaseOwner[iFound].Row;
					child["TreeOrder"] = parent["TreeOrder"] + FormatTreeOrderSubstring((int)child["LocalId"]);
					SetChildrenTreeOrder2(child, relationByParentBaseOwner, activityByBaseOwner);
					}
				}
			}




		/// <summary>
		/// Moves the TreeOrder property from Activities' to ActivitiesRelations
		/// </summary>
		/// <param name="res"></param>
		public static void TreeOrderToActivitiesRelations(Upgrader.UpgradeResources res)
			{
			// Turns the tree shape encoded in Activities.TreeOrder into explicit
			// ActivitiesRelations rows with ParentId, FirstChildId and NextPeerId, one set of rows
			// per owning contact, in a single transaction.
			FbConnection conn = res.UpgradePersistor.Connection;
			conn.Open();
			FbTransaction trans = conn.BeginTransaction();
			#region Select and adapters
			string selStr = "SELECT * FROM Contacts";
			FbDataAdapter daContacts = new FbDataAdapter();
			daContacts.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder cbContacts = new FbCommandBuilder(daContacts);

			selStr = "SELECT * FROM Activities";
			FbDataAdapter daActivities = new FbDataAdapter();
			daActivities.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM ActivitiesRelations";
			FbDataAdapter daActivitiesRelations = new FbDataAdapter();
			daActivitiesRelations.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder cbActivitiesRelations = new FbCommandBuilder(daActivitiesRelations);
			#endregion
			#region Fill select DataSet
			DataSet ds = new DataSet();
			daContacts.Fill(ds, "Contacts");
			DataTable tblContacts = ds.Tables["Contacts"];

			daActivities.Fill(ds, "Activities");
			DataTable tblActivities = ds.Tables["Activities"];

			daActivitiesRelations.Fill(ds, "ActivitiesRelations");
			DataTable tblActivitiesRelations = ds.Tables["ActivitiesRelations"];
			#endregion
			#region Populate view for Activities by ActivityId, parentId, and Owner
			// Existing relations are indexed by ActivityId, ParentId and Owner, so the private
			// overload can copy Created and Modified from a relation that already records the same
			// placement.
			DataView dvrelationsByChildParentOwner = new DataView(tblActivitiesRelations
				, ""
				, "ActivityId, ParentId, Owner"
				, DataViewRowState.CurrentRows
				);
			#endregion
			#region recalculate all the tree orders
			// Tree orders are recomputed first, so the sort used below reflects the current
			// relations rather than whatever TreeOrder values were stored.
			RecalculateAllTreeOrders2(tblActivities, tblActivitiesRelations);
			#endregion

			// Every contact is treated as a possible owner; one that owns no activities returns
			// immediately.
			foreach (DataRow contactRow in tblContacts.Rows)
				{
				TreeOrderToActivitiesRelations(tblActivities, tblActivitiesRelations, dvrelationsByChildParentOwner, contactRow["Id"].ToString());
				}
			// Only ActivitiesRelations is written back; the TreeOrder values recomputed above stay
			// in memory.
			daActivitiesRelations.InsertCommand = cbActivitiesRelations.GetInsertCommand();
			daActivitiesRelations.Update(ds, "ActivitiesRelations");
			trans.Commit();
			conn.Close();

			}

		/// <summary>
		/// In this function we create relation records for all of the activities that another user
		/// has shared with Me.
		/// </summary>
		/// <param name="activities"></param>
		/// <param name="activitiesRelations"></param>
		/// <param name="viewByChildParentOwner"></param>
		/// <param name="ownerId"></param>
		private static void TreeOrderToActivitiesRelations(DataTable activities, DataTable activitiesRelations, DataView viewByChildParentOwner, string ownerId)
			{
			// DoEvents lets the window process pending messages during a long run; it is called
			// once per owner and once per activity.
			System.Windows.Forms.Application.DoEvents();
			#region Select activities for the given ownerId, and sort by treeOrder
			DataView dvActivities = new DataView(activities);
			dvActivities.RowFilter = string.Format("Owner = '{0}'", ownerId);
			// The owner filter and TreeOrder sort give one owner's tree in depth-first order. Each
			// parent comes before its descendants, and a node's next sibling is the first later
			// row with the same TreeOrder length under the same parent.
			dvActivities.Sort = "TreeOrder";
			if (dvActivities.Count == 0)
				{
				return;
				}
			#endregion
			#region Create variables
			// htFirstChildIdByTreeOrder maps a TreeOrder to its activity Id and is used to find a
			// parent by TreeOrder. htActivityBaseByActivityId maps an Id to its ActivityBaseId.
			// htNextPeerIdByActivityId holds relation rows still waiting for their next sibling,
			// keyed by their parent's TreeOrder.
			System.Collections.Hashtable htFirstChildIdByTreeOrder = new System.Collections.Hashtable();
			System.Collections.Hashtable htActivityBaseByActivityId = new System.Collections.Hashtable();
			System.Collections.Hashtable htNextPeerIdByActivityId = new System.Collections.Hashtable();
			int iLastIndex = dvActivities.Count - 1;
			#endregion
			for (int iActivityIndex = 0; iActivityIndex < dvActivities.Count; iActivityIndex++)
				{
				//create the relation
				System.Windows.Forms.Application.DoEvents();
				DataRowView dv = dvActivities[iActivityIndex];
				DataRow oRelation = activitiesRelations.NewRow();
				#region Populate Relation for TreeOrder
				string activityId = (string)dv["Id"];
				string treeOrder = (string)dv["TreeOrder"];
				// Hashtable.Add throws on a repeated key, so two activities of one owner with the
				// same TreeOrder stop the whole step.
				htFirstChildIdByTreeOrder.Add(treeOrder, activityId);
				htActivityBaseByActivityId.Add(activityId, dv["ActivityBaseId"]);
				// The parent's TreeOrder is this one minus its last six-character segment; for a
				// root it is empty, which yields parentId "".
				string parentTreeOrder = treeOrder.Remove(treeOrder.Length - 6, 6);

				string parentId;
				if (parentTreeOrder.Length > 0 && htFirstChildIdByTreeOrder.ContainsKey(parentTreeOrder))
					{
					parentId = (string)htFirstChildIdByTreeOrder[parentTreeOrder];
					}
				else
					{
					parentId = "";
					}
				#endregion
				#region Populate relation for NextPeerId and FirstChildId
				string childId;
				string nextPeerId;
				// Example for one owner sorted as A "000001", B "000001000002", C "000001000003",
				// D "000004". A's successor is longer, so A's FirstChildId is B and A waits under
				// key "". B's successor has the same length, so B's NextPeerId is C. C's successor
				// is shorter, so C gets no peer, and D's parent key "" completes A with NextPeerId
				// D.
				if (iActivityIndex < iLastIndex)
					{
					DataRowView nextActivity = dvActivities[iActivityIndex + 1];

					string nextActivityTreeOrder = (string)nextActivity["TreeOrder"];
					if (nextActivityTreeOrder.Length > treeOrder.Length)
						{
						// i have children
						childId = (string)nextActivity["Id"];
						nextPeerId = "";
						// The parked row keeps an empty NextPeerId until a later activity under
						// the same parent key is reached; if none comes, it stays empty.
						htNextPeerIdByActivityId.Add(parentTreeOrder, oRelation);
						}
					else
						{
						// I dont' have children.
						childId = "";
						if (nextActivityTreeOrder.Length == treeOrder.Length)
							{
							nextPeerId = (string)nextActivity["Id"];
							}
						else
							{
							nextPeerId = "";
							// Only the row waiting under the next activity's own parent key is
							// completed. When the order climbs several levels at once, the rows at
							// the skipped levels have no later sibling and keep no peer.
							string parentOfNextActivity = nextActivityTreeOrder.Remove(nextActivityTreeOrder.Length - 6, 6);
							if (htNextPeerIdByActivityId.ContainsKey(parentOfNextActivity))
								{
								DataRow dr = (DataRow)htNextPeerIdByActivityId[parentOfNextActivity];
								dr["NextPeerId"] = nextActivity["Id"];
								htNextPeerIdByActivityId.Remove(parentOfNextActivity);
								}
							}
						}

					}
				else
					{
					// The last row in sorted order has neither a following child nor a next peer.
					childId = "";
					nextPeerId = "";
					}
				#endregion
				#region Get Created and Modified Date Info
				DateTime created;
				DateTime modified;

				DataRow drLocal = null;
				if (parentId != "")
					{
					// Looks for a stored relation whose ActivityId, ParentId and Owner hold this
					// activity's ActivityBaseId, the parent's ActivityBaseId and the owner. If
					// found, its dates are kept; otherwise Created comes from the activity and
					// Modified equals it.
					int localRow = viewByChildParentOwner.Find(new object[] { dv["ActivityBaseId"], htActivityBaseByActivityId[parentId], ownerId });
					if (localRow != -1)
						{
						DataRowView drvLocal = viewByChildParentOwner[localRow];
						drLocal = drvLocal.Row;
						}
					}
				if (drLocal != null)
					{
					created = (DateTime)drLocal["Created"];
					modified = (DateTime)drLocal["Modified"];
					}
				else
					{
					created = (DateTime)dv["Created"];
					modified = created;
					}
				#endregion
				#region Populate Remainder of ActivityRelation
				oRelation["Id"] = Controller.MakeGuid();
				oRelation["ActivityId"] = activityId;
				oRelation["ParentId"] = Util.DBNullIfEmpty(parentId);
				oRelation["NextPeerId"] = Util.DBNullIfEmpty(nextPeerId);
				oRelation["FirstChildId"] = Util.DBNullIfEmpty(childId);
				oRelation["Owner"] = ownerId;
				// Children don't know what they're shared to
				oRelation["SharedTo"] = System.DBNull.Value;
				oRelation["Created"] = created;
				oRelation["Modified"] = (DateTime)modified;
				oRelation["SyncState"] = 0;
				oRelation["SyncReason"] = 0;
				oRelation["DeleteMe"] = 0;
				// The row is added now, but its NextPeerId can still be set later through
				// htNextPeerIdByActivityId, which holds a reference to this same DataRow.
				activitiesRelations.Rows.Add(oRelation);
				#endregion

				}
			}




		/// <summary>
		/// This function creates some ActivityRelations with dates Null instead
		/// of the null string for the SharedTo and Owner field.  We'll re-set
		/// these in the Activate function of the Controller/Persistor.
		/// </summary>
		/// <param name="res"></param>
		private static void ConstructActivityRelationsForOthers(Upgrader.UpgradeResources res)
			{
			// Creates, for activities shared with other contacts, relation rows owned by the
			// activity's owner with SharedTo set to that contact. These rows are linked into
			// per-contact trees that follow the local tree, and everything is inserted in one
			// transaction.
			FbConnection conn = res.UpgradePersistor.Connection;
			conn.Open();
			FbTransaction trans = conn.BeginTransaction();
			#region adapters and selectCommands
			string selStr = "SELECT * FROM Contacts";
			FbDataAdapter daContacts = new FbDataAdapter();
			daContacts.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder cbContacts = new FbCommandBuilder(daContacts);

			selStr = "SELECT * FROM ActivitiesShares";
			FbDataAdapter daActivitiesShares = new FbDataAdapter();
			daActivitiesShares.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder cbActivitiesShares = new FbCommandBuilder(daActivitiesShares);

			selStr = "SELECT * FROM Activities";
			FbDataAdapter daActivities = new FbDataAdapter();
			daActivities.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM ActivitiesRelations";
			FbDataAdapter daActivitiesRelations = new FbDataAdapter();
			daActivitiesRelations.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder cbActivitiesRelations = new FbCommandBuilder(daActivitiesRelations);

			selStr = "SELECT * FROM Settings";
			FbDataAdapter daSettings = new FbDataAdapter();
			daSettings.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder cbSettings = new FbCommandBuilder(daSettings);
			#endregion
			DataSet ds = new DataSet();
			daContacts.Fill(ds, "Contacts");
			daActivitiesShares.Fill(ds, "ActivitiesShares");
			daActivities.Fill(ds, "Activities");
			daActivitiesRelations.Fill(ds, "ActivitiesRelations");
			daSettings.Fill(ds, "Settings");

			DataTable tblSettings = ds.Tables["Settings"];

			// Requires a Settings row named IdentityId; the [0] index throws when there is none.
			string strLocalOwner = tblSettings.Select("SettingsName = 'IdentityId'")[0]["stringValue"].ToString();
			if (strLocalOwner == null)
				{
				throw new Exception("No Identity found for user");
				}
			try
				{
				DataRow drActivity = null;
				// The starting point is a top-level relation (no parent, not shared) owned by the
				// local user. DataSet table and column lookups ignore case when only one name
				// matches, so "activitiesRelations" finds the table filled as
				// "ActivitiesRelations".
				string strFilter = string.Format("ParentId IS NULL AND SharedTo IS NULL AND owner = '{0}'"
					, strLocalOwner);
				DataRow[] activityRelations = ds.Tables["activitiesRelations"].Select(strFilter);
				if (activityRelations != null && activityRelations.Length > 0)
					{
					// found a relation that isn't mine, try to follow it up to the first in line.
					DataRow drActivityRelation = activityRelations[0];
					bool bok = false;
					// Walks backwards along NextPeerId links: while some relation names the
					// current relation's activity as its NextPeerId, that relation becomes
					// current. The walk ends at the first sibling of the chain, or when an
					// activity is missing.
					while (!bok)
						{
						DataRow[] activities = ds.Tables["activities"].Select("Id = '" + drActivityRelation["activityId"] + "'");
						if (activities != null && activities.Length > 0)
							{
							drActivity = activities[0];
							DataRow[] relations = ds.Tables["activitiesRelations"].Select("NextPeerId = '" + drActivity["Id"] + "'");
							if (relations != null && relations.Length > 0)
								{
								drActivityRelation = relations[0];
								}
							else
								{
								bok = true;
								}
							}
						else
							{
							bok = true;
							}
						}
					// Per-contact lists of top-level shared rows, passed through the whole
					// recursion so that every top-level row created for a contact is chained by
					// NextPeerId into one list.
					System.Collections.Hashtable htContactsTopLevelHierarchy = new System.Collections.Hashtable();

					// Starts with no parent rows and no previous peers, so the shared rows made
					// for the first level become top-level rows of each contact's tree.
					SetTreePosition(drActivityRelation, null, null, htContactsTopLevelHierarchy, ds);
					}
				daActivitiesRelations.InsertCommand = cbActivitiesRelations.GetInsertCommand();
				daActivitiesRelations.Update(ds, "ActivitiesRelations");
				trans.Commit();
				}
			catch (Exception exc)
				{
				// The message is written to the console, the transaction is rolled back so no
				// relation rows are kept, and the exception is rethrown.
				Console.WriteLine(exc.Message);
				trans.Rollback();
				throw;
				}
			finally
				{
				conn.Close();
				}
			}

		/// <summary>
		/// Helper function to recursively set the treeOrder for each activity relation by going through each recursively until
		/// all on persons layer are done.  calls itself for each child, then for the next guy on this level.
		/// </summary>
		/// <param name="myCurrentRelation">This is the DataRow for the activityRelation that I'm going to be doing considering now</param>
		/// <param name="currentParents">A hashtable of parent relations that was established at the time the guy before me (new person) was processed</param>
		/// <param name="ds">the dataset</param>
		private static void SetTreePosition(DataRow myCurrentRelation, Hashtable currentParents, Hashtable lastSharedPeers, Hashtable contactsTopLevelHierarchy, DataSet ds)
			{
			try
				{
				System.Windows.Forms.Application.DoEvents();
				#region Get current activity
				DataRow currentActivity = null;
				// Each relation must have a matching activity, or the step aborts with an
				// exception naming both ids.
				DataRow[] foundActivities = ds.Tables["Activities"].Select("id = '" + myCurrentRelation["activityId"] + "'");
				if (foundActivities != null && foundActivities.Length > 0)
					{
					currentActivity = foundActivities[0];
					}
				else
					{
					throw new Exception(string.Format("Error in SetTreePosition: no Activity with Id = {0} found for relation with Id = {1}", myCurrentRelation["ActivityId"], myCurrentRelation["Id"]));
					}
				#endregion
				#region Find Shares for this activity
				string strFilter = string.Format("ActivityBaseId = '{0}'", currentActivity["activityBaseId"]);
				DataRow[] dataRows = ds.Tables["ActivitiesShares"].Select(strFilter);
				// The IdentityId lookup is repeated on every call and needs the same Settings row
				// as the caller.
				string strLocalOwner = ds.Tables["Settings"].Select("SettingsName = 'IdentityId'")[0]["stringValue"].ToString();
				if (strLocalOwner == null)
					{
					throw new Exception("No Identity found for user");
					}
				// htFirstChildren collects the first shared row created for each contact at this
				// node. It becomes the parent map for this node's first child, so that child's
				// rows for a contact hang under this node's row for the same contact.
				Hashtable htFirstChildren = new Hashtable();
				// Siblings receive the table filled by the previous sibling; a new level starts
				// with a fresh one, so peer chains never cross levels.
				if (lastSharedPeers == null)
					{
					lastSharedPeers = new Hashtable();
					}

				foreach (DataRow dr in dataRows)
					{
					string contactId = dr["contactId"].ToString();
					// Shares addressed to the local user produce no row.
					if (contactId != strLocalOwner)
						{
						if (!contactsTopLevelHierarchy.ContainsKey(contactId))
							{
							contactsTopLevelHierarchy.Add(contactId, new ArrayList(2000));
							}
						DataRow relation = ds.Tables["activitiesRelations"].NewRow();
						relation["Id"] = Controller.MakeGuid();
						relation["ActivityId"] = currentActivity["Id"];
						relation["ParentId"] = System.DBNull.Value;
						relation["NextPeerId"] = System.DBNull.Value;
						relation["FirstChildId"] = System.DBNull.Value;
						relation["Owner"] = currentActivity["Owner"];
						relation["SharedTo"] = contactId;
						relation["Created"] = currentActivity["Created"];
						relation["Modified"] = currentActivity["Modified"];
						relation["SyncState"] = 1;
						relation["SyncReason"] = 1;
						ds.Tables["activitiesRelations"].Rows.Add(relation);
						bool bAddedToTop = false;
						// When the parent node has a row for this contact, the new row becomes its
						// child and fills the parent's FirstChildId if that is still empty.
						// Otherwise the contact has no row at the parent level, so the new row is
						// appended to the contact's top-level list and the previous last top-level
						// row points to it via NextPeerId.
						if (currentParents != null && currentParents.ContainsKey(contactId))
							{
							DataRow parent = (DataRow)currentParents[contactId];
							if (parent["FirstChildId"] == System.DBNull.Value)
								{
								parent["FirstChildId"] = currentActivity["id"];
								}
							relation["ParentId"] = parent["ActivityId"];
							}
						else
							{
							ArrayList al = (ArrayList)contactsTopLevelHierarchy[contactId];
							if (al.Count > 0)
								{
								DataRow lastRelation = (DataRow)al[al.Count - 1];
								lastRelation["NextPeerId"] = currentActivity["Id"];
								}
							al.Add(relation);
							bAddedToTop = true;
							}

						// For a row placed under a parent, the previous row for the same contact
						// at this level, if any, gets this activity as NextPeerId; top-level rows
						// were already chained above.
						if (lastSharedPeers != null)
							{
							if (lastSharedPeers.ContainsKey(contactId))
								{
								if (!bAddedToTop)
									{
									DataRow lastSharedPeer = (DataRow)lastSharedPeers[contactId];
									lastSharedPeer["NextPeerId"] = currentActivity["id"];
									}
								}
							}
						// This row becomes the contact's last peer, to be linked by the next
						// sibling.
						if (lastSharedPeers.ContainsKey(contactId))
							{
							lastSharedPeers[contactId] = relation;
							}
						else
							{
							lastSharedPeers.Add(contactId, relation);
							}

						if (!htFirstChildren.ContainsKey(contactId))
							{
							htFirstChildren.Add(contactId, relation);
							}
						}
					}
				#endregion

				#region Now deal with the First Child
				// Recursion is depth first: the first child is handled with htFirstChildren as
				// parents and a fresh peer table, then the next peer with the same parents and the
				// updated peer table. Example: P, C1 and C2 all shared to X give P's row as X's
				// top-level row; C1's and C2's rows get ParentId P, P's FirstChildId becomes C1,
				// and C1's row gets NextPeerId C2.
				DataRow[] foundChildren = ds.Tables["activities"].Select("Id = '" + myCurrentRelation["FirstChildId"] + "'");
				if (foundChildren != null && foundChildren.Length > 0)
					{
					DataRow[] childRelations = ds.Tables["activitiesRelations"].Select("ActivityId = '" + foundChildren[0]["Id"] + "'");
					if (childRelations != null && childRelations.Length > 0)
						{
						// Only the first relation found for the child activity is followed.
						SetTreePosition(childRelations[0], htFirstChildren, null, contactsTopLevelHierarchy, ds);
						}
					else
						{
						throw new Exception(string.Format("Error in SetTreePosition: no Relation found for activity with Id = {0}", foundChildren[0]["Id"]));
						}
					}
				#endregion

				#region Now deal with the next peer
				DataRow[] foundNextPeers = ds.Tables["activities"].Select("Id = '" + myCurrentRelation["NextPeerId"] + "'");
				if (foundNextPeers != null && foundNextPeers.Length > 0)
					{
					DataRow[] nextPeerRelations = ds.Tables["activitiesRelations"].Select("ActivityId = '" + foundNextPeers[0]["Id"] + "'");
					if (nextPeerRelations != null && nextPeerRelations.Length > 0)
						{
						SetTreePosition(nextPeerRelations[0], currentParents, lastSharedPeers, contactsTopLevelHierarchy, ds);
						}
					else
						{
						throw new Exception(string.Format("Error in SetTreePosition: no Relation found for activity with Id = '{0}'", foundNextPeers[0]["Id"]));
						}
					}
				#endregion
				}
			catch (Exception exc)
				{
				// Each recursion level catches, writes the message and rethrows, so one failure is
				// printed once per level as the stack unwinds.
				Console.WriteLine(exc.Message);
				throw;
				}
			}

		private static void SetUseIEProxySettingsAsDefault(Upgrader.UpgradeResources res)
			{
			// Changes the proxy settings only when the stored state means no proxy at all:
			// DoNotUseProxy true and UseIEProxySettings, DiscoverProxy, UsePACScript and
			// UseProxyServer all false. In that case DoNotUseProxy becomes False and
			// UseIEProxySettings becomes True in one transaction.
			FbConnection conn = res.UpgradePersistor.Connection;

			try
				{
				string getSettingCmdText;
				string updateSettingCmdText;

				FbCommand command = new FbCommand();
				conn.Open();
				command.Connection = conn;

				getSettingCmdText = "SELECT STRINGVALUE FROM SETTINGS WHERE SETTINGSNAME='AppSetting.DoNotUseProxy'";
				command.CommandText = getSettingCmdText;
				// bool.Parse accepts only "True" or "False", ignoring case and surrounding white
				// space; a missing setting yields null, and Parse throws, which ends up in the log
				// entry below.
				bool doNotUserProxy = bool.Parse((string)command.ExecuteScalar());

				getSettingCmdText = "SELECT STRINGVALUE FROM SETTINGS WHERE SETTINGSNAME='AppSetting.UseIEProxySettings'";
				command.CommandText = getSettingCmdText;
				bool useIEProxySettings = bool.Parse((string)command.ExecuteScalar());

				getSettingCmdText = "SELECT STRINGVALUE FROM SETTINGS WHERE SETTINGSNAME='AppSetting.DiscoverProxy'";
				command.CommandText = getSettingCmdText;
				bool discoverProxy = bool.Parse((string)command.ExecuteScalar());

				getSettingCmdText = "SELECT STRINGVALUE FROM SETTINGS WHERE SETTINGSNAME='AppSetting.UsePACScript'";
				command.CommandText = getSettingCmdText;
				bool usePacScript = bool.Parse((string)command.ExecuteScalar());

				getSettingCmdText = "SELECT STRINGVALUE FROM SETTINGS WHERE SETTINGSNAME='AppSetting.UseProxyServer'";
				command.CommandText = getSettingCmdText;
				bool useProxyServer = bool.Parse((string)command.ExecuteScalar());

				if (doNotUserProxy && !useIEProxySettings && !discoverProxy && !usePacScript && !useProxyServer)
					{
					FbTransaction updateSettingsTransaction = command.Connection.BeginTransaction();
					try
						{
						command.Transaction = updateSettingsTransaction;
						updateSettingCmdText = "UPDATE SETTINGS SET STRINGVALUE='False' WHERE SETTINGSNAME='AppSetting.DoNotUseProxy'";
						command.CommandText = updateSettingCmdText;
						command.ExecuteNonQuery();

						updateSettingCmdText = "UPDATE SETTINGS SET STRINGVALUE='True' WHERE SETTINGSNAME='AppSetting.UseIEProxySettings'";
						command.CommandText = updateSettingCmdText;
						command.ExecuteNonQuery();

						updateSettingsTransaction.Commit();
						}
					catch
						{
						updateSettingsTransaction.Rollback();
						throw;
						}
					}

				}
			catch (Exception e)
				{
				// Failures are logged rather than rethrown, so the surrounding upgrade continues
				// even if the settings could not be read or changed.
				res.Upgrader.AddLogEntry(string.Format("Upgrade method failure: {0}\n{1}", e.Message, e.StackTrace));
				}
			finally
				{
				// The connection is closed only if it actually reached the Open state.
				if (conn != null && conn.State == ConnectionState.Open)
					{
					conn.Close();
					}
				}
			}

		/// <summary>
		/// For each outlooksyncs row, converts the outlookid text into bytes with
		/// ByteArrayExt.FromString and stores them as entryid, together with their ByteArrayExt
		/// hash and a new integer id. The row is matched by its outlookid, and the whole run
		/// commits or rolls back as one transaction.
		/// </summary>
		public static void CopyOutlookIds(Upgrader.UpgradeResources res)
			{
			// Ids are handed out in reader order starting at 0, so three rows get 0, 1 and 2.
			int idCounter = 0;
			string strCheckExists = "SELECT outlookid FROM outlooksyncs";
			string strSetOutlookync = "UPDATE outlooksyncs SET id=@id, entryid=@eid, hashentryid=@hash WHERE outlookid=@olid";
			FbConnection conn = res.UpgradePersistor.Connection;
			FbTransaction trans = null;
			try
				{
				conn.Open();
				trans = conn.BeginTransaction();

				using (FbCommand getExisting = new FbCommand(strCheckExists, conn, trans))
					{
					using (FbCommand setoutlooksync = new FbCommand(strSetOutlookync, conn, trans))
						{
						setoutlooksync.Prepare();
						setoutlooksync.Parameters.Add("@id", FbDbType.Integer);
						setoutlooksync.Parameters.Add("@eid", FbDbType.Binary);
						setoutlooksync.Parameters.Add("@hash", FbDbType.Integer);
						setoutlooksync.Parameters.Add("@olid", FbDbType.Char);

						// The reader stays open while the UPDATE runs, and both commands use the
						// same connection and transaction.
						FbDataReader reader = getExisting.ExecuteReader();
						while (reader.Read())
							{
							string olid = reader.GetString(0);
							byte[] eid = ByteArrayExt.FromString(olid);
							int hash = ByteArrayExt.GetHashCode(eid);

							setoutlooksync.Parameters["@id"].Value = idCounter++;
							setoutlooksync.Parameters["@eid"].Value = eid;
							setoutlooksync.Parameters["@hash"].Value = hash;
							// The WHERE matches on outlookid, so rows sharing one outlookid are
							// all updated on each pass and end up with the id of the last such
							// pass.
							setoutlooksync.Parameters["@olid"].Value = olid;
							// Execute scalar appears to return some type of chararray
							// Use execute non query
							int retval = setoutlooksync.ExecuteNonQuery();
							}
						}
					}

				trans.Commit();
				}
			catch
				{
				if (trans != null)
					{
					trans.Rollback();
					}
				throw;
				}
			finally
				{
				conn.Close();

				if (trans != null)
					{
					trans.Dispose();
					}
				}

			}

		/// <summary>
		/// Describes one table for the id renumbering steps: its name, its public key column, and
		/// the local id column named "temp" plus that key (for example "tempId"). It also holds a
		/// seed and prebuilt SELECT and UPDATE text.
		/// </summary>
		public struct DbTable
			{
			internal string name;
			internal string publicId;
			internal string localId;
			/// <summary>
			/// GetNewId adds 100 to seed each time, so for seeds below 100 every returned id has
			/// the seed as its remainder mod 100; for example, seed 1 gives 101, 201, 301.
			/// </summary>
			internal int seed;
			internal string selectSql;
			internal string updateSql;
			private int increment;
			/// <summary>
			/// These flags are set only through the five-argument constructor; PopulateCommsTable
			/// reads hasActivityBase.
			/// </summary>
			internal bool hasSync;
			internal bool hasActivityBase;
			public DbTable(string name, string publicId, int seed)
				: this(name, publicId, seed, false, false)
				{
				}

			public DbTable(string name, string publicId, int seed, bool hasSync, bool hasActivityBase)
				{
				this.name = name;
				this.publicId = publicId;
				localId = "temp" + publicId;
				this.seed = seed;
				selectSql = string.Format("Select * from {0}", this.name);
				// For ("notes", "Id", 3) this gives "UPDATE notes SET tempId = @tempId WHERE Id =
				// @Id", with parameters named after the columns.
				updateSql = string.Format("UPDATE {0} SET {1} = @{1} WHERE {2} = @{2}", this.name, this.localId, this.publicId);
				increment = 100;
				this.hasSync = hasSync;
				this.hasActivityBase = hasActivityBase;
				}

			/// <summary>
			/// Changes the struct's own seed, so on a copy of a DbTable only that copy advances.
			/// Example: seed 3 returns 103, then 203.
			/// </summary>
			public int GetNewId()
				{
				seed += increment;
				return seed;
				}
			}


		/// <summary>
		/// If this is the first time we're updating to include LocalId's
		/// then generate LocalIds for all the tables we've got (in increments
		/// of 100).
		/// </summary>
		/// <param name="res"></param>
		public static void GenerateLocalIds(Upgrader.UpgradeResources res)
			{
			#region Set up DbTable structures
			// Seeds 1 to 16 are each used exactly once, so the remainder mod 100 of a generated id
			// names its table: 305 can only come from activitiesrelations.
			DbTable[] TABLES = {
								   new DbTable("activitybases","Id",2),
								   new DbTable("activities","Id",1),
								   new DbTable("activitiesshares","Id",4),
								   new DbTable("activitiesrelations","Id",5),
								   new DbTable("notes","Id",3),
								   new DbTable("contacts","Id",6),
								   new DbTable("activitiesnotes","Id",7),
								   new DbTable("notesshares","Id",11),
								   new DbTable("noteattachments","Id",12),
								   new DbTable("outlooksyncs","Id",9),
								   new DbTable("applogentries","Id",15),
								   new DbTable("applogfieldentries","FE_Id",16),
								   new DbTable("sharechanges","Id",8),
								   new DbTable("syncs","Id",10),
								   new DbTable("filterlists","Id",13),
								   new DbTable("ads","Id",14)
							   };
			#endregion
			#region Set up variables to manage the operation
			FbConnection conn = res.UpgradePersistor.Connection;
			FbTransaction trans = null;

			#endregion
			try
				{
				conn.Open();
				trans = conn.BeginTransaction();

				// Each table is loaded, every row's local id column is overwritten, and the rows
				// are written back through the DbTable's UPDATE. It all runs in one transaction,
				// so an error in any table undoes all of them.
				foreach (DbTable tbl in TABLES)
					{
					DataSet localIds = new DataSet();
					FbDataAdapter localDataAdapter = new FbDataAdapter();
					localDataAdapter.SelectCommand = new FbCommand(tbl.selectSql, conn, trans);
					localDataAdapter.UpdateCommand = new FbCommand(tbl.updateSql, conn, trans);
					localDataAdapter.Fill(localIds);
					foreach (DataRow dr in localIds.Tables[0].Rows)
						{
						dr[tbl.localId] = tbl.GetNewId();
						}
					localDataAdapter.UpdateCommand = new FbCommand(tbl.updateSql, conn, trans);
					// The parameters take their values from the row's public and local id columns
					// during Update.
					localDataAdapter.UpdateCommand.Parameters.Add("@" + tbl.publicId, FbDbType.Char, 32, tbl.publicId);
					localDataAdapter.UpdateCommand.Parameters.Add("@" + tbl.localId, FbDbType.Integer, 0, tbl.localId);
					localDataAdapter.Update(localIds);
					}
				trans.Commit();
				}
			catch
				{
				if (trans != null)
					{
					trans.Rollback();
					}
				throw;
				}
			finally
				{
				conn.Close();
				if (trans != null)
					{
					trans.Dispose();
					}

				}
			}


		/// <summary>
		/// Convert the ActivityBaseId, Owner, and Requestor fields in
		/// the serialized objects which appear in FilterLists table, column
		/// Contents from Guids to integer IDs.
		/// </summary>
		/// <param name="res"></param>
		public static void ConvertFiltersToIntIds(Upgrader.UpgradeResources res)
			{
			// Rewrites stored filters so that contact and project references use the integer
			// tempId values in place of string ids, inside one transaction.
			FbConnection conn = res.UpgradePersistor.Connection;
			conn.Open();
			FbTransaction trans = conn.BeginTransaction();
			#region create select strings, fill ds.
			string selStr = "SELECT * FROM Contacts";
			FbDataAdapter daContacts = new FbDataAdapter();
			daContacts.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder cbContacts = new FbCommandBuilder(daContacts);

			selStr = "SELECT * FROM ActivityBases";
			FbDataAdapter daActivityBases = new FbDataAdapter();
			daActivityBases.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM FilterLists";
			FbDataAdapter daFilters = new FbDataAdapter();
			daFilters.SelectCommand = new FbCommand(selStr, conn, trans);
			FbCommandBuilder cbFilters = new FbCommandBuilder(daFilters);

			DataSet ds = new DataSet();
			daContacts.Fill(ds, "Contacts");
			daActivityBases.Fill(ds, "ActivityBases");
			daFilters.Fill(ds, "FilterLists");
			#endregion
			#region foreach filter, switch values for the variables specified earlier for each filter.
			try
				{
				bool bFilterModified = false;

				foreach (DataRow dr in ds.Tables["FilterLists"].Rows)
					{
					string strvalue = dr["Contents"].ToString();
					byte[] contents = Encoding.UTF8.GetBytes(strvalue);
					MemoryStream ms = new MemoryStream(contents);
					SoapFormatter sf = new SoapFormatter();
					// Contents holds a SOAP-serialized Hashtable as text; it is turned into UTF-8
					// bytes for the formatter and stored back the same way after changes.
					Hashtable htDeserialized = sf.Deserialize(ms) as Hashtable;
					if (htDeserialized.ContainsKey("Requestor"))
						{
						Hashtable htContacts = htDeserialized["Requestor"] as Hashtable;
						bool excludedThese = htContacts["searchType"].ToString() == "NotContains";
						// searchText holds space-separated contact Ids. Each one is looked up in
						// Contacts, and one with no row or with a tempId that is not an Int32 (for
						// example DBNull) is left out.
						string[] contactIds = htContacts["searchText"].ToString().Split(' ');
						ArrayList contactInts = new ArrayList();
						foreach (string contact in contactIds)
							{
							DataRow[] rows = ds.Tables["Contacts"].Select(string.Format("Id = '{0}'", contact));
							if (rows.Length > 0)
								{
								if (rows[0]["tempId"] is System.Int32)
									{
									contactInts.Add(rows[0]["tempId"]);
									}
								}
							}

						// The Requestor entry is replaced by a new shape: "contactIds" as an int[]
						// and "excludeThese", which is true when searchType was "NotContains".
						// Example: searchText "a b" where only a has tempId 106 gives contactIds
						// {106}.
						Hashtable htNewContacts = new Hashtable();
						htNewContacts.Add("contactIds", contactInts.ToArray(typeof(int)) as int[]);
						htNewContacts.Add("excludeThese", excludedThese);
						htDeserialized["Requestor"] = htNewContacts;
						bFilterModified = true;
						}
					if (htDeserialized.ContainsKey("Project"))
						{
						Hashtable htProject = htDeserialized["Project"] as Hashtable;
						string project = htProject["ProjectActivityBaseId"].ToString();
						DataRow[] rows = ds.Tables["ActivityBases"].Select(string.Format("Id = '{0}'", project));
						// Either the we found it, or we didn't and no one cares.  
						if (rows.Length > 0 && rows[0]["tempId"] is System.Int32)
							{
							// A project whose base has an integer tempId is switched to that
							// number; otherwise the Project criterion is removed from the filter
							// entirely.
							htProject["ProjectActivityBaseId"] = (int)rows[0]["tempId"];
							}
						else
							{
							htDeserialized.Remove("Project");
							}
						bFilterModified = true;
						}
					if (bFilterModified)
						{
						ms = new MemoryStream();
						// Serializing into a fresh stream replaces Contents with the UTF-8 text of
						// the new SOAP bytes.
						sf.Serialize(ms, htDeserialized);
						contents = ms.ToArray();
						dr["Contents"] = Encoding.UTF8.GetString(contents);
						}
					}
				#endregion
				// No UpdateCommand is assigned here, so this Update relies on the command builder
				// attached to daFilters.
				daFilters.Update(ds, "FilterLists");
				}
			catch (Exception e)
				{
				// Errors are written to the console and not passed on; the finally block commits
				// and closes the connection in either case.
				Console.WriteLine(e.Message);
				}
			finally
				{
				trans.Commit();
				conn.Close();
				}
			}

		public static void PopulateCommsTable(Upgrader.UpgradeResources res)
			{
			// SeenTempActivityBaseIds holds activity base ids referenced by share changes or
			// shares, later mapped to the base's tempId. PublicLocalIdHash mirrors Comms by public
			// id, and a repeat public id throws.
			Hashtable SeenTempActivityBaseIds = new Hashtable();
			Hashtable PublicLocalIdHash = new Hashtable();
			// Same table seeds as GenerateLocalIds, so the id column names ("Id", "tempId") match
			// the ones it filled.
			DbTable[] TABLES = {
								   new DbTable("sharechanges","Id",8),
								   new DbTable("activitiesshares","Id",4),
								   new DbTable("contacts","Id",6),
							   };
			DbTable[] TABLES2 = {
										new DbTable("activitybases","Id",2,true,true),
										new DbTable("activities","Id",1,true,true),
										new DbTable("activitiesrelations","Id",5,false,false),
										new DbTable("notes","Id",3,true,false),
										new DbTable("activitiesnotes","Id",7,false,true),
										new DbTable("syncs","Id",10,false,false),
								};


			// strId starts as the shares tables' base column and is reassigned while the
			// activity-base tables are processed.
			string strId = "activityBaseId";
			// Lower bound for new activity base ids, raised below to the highest existing
			// activitybases tempid.
			int activityBaseIdIncrement = 102;
			FbConnection conn = res.UpgradePersistor.Connection;
			FbTransaction trans = null;
			try
				{
				conn.Open();
				trans = conn.BeginTransaction();
				DataSet localIds = new DataSet();
				FbDataAdapter daComms = new FbDataAdapter();
				FbDataAdapter daShareChanges = null;

				daComms.SelectCommand = new FbCommand("Select * from Comms", conn, trans);
				daComms.Fill(localIds, "Comms");
				DataTable tblComms = localIds.Tables["Comms"];
				foreach (DbTable tbl in TABLES)
					{
					FbDataAdapter dataAdapter = new FbDataAdapter();
					dataAdapter.SelectCommand = new FbCommand(tbl.selectSql, conn, trans);
					dataAdapter.Fill(localIds, tbl.name);
					if (tbl.name == "sharechanges")
						{
						daShareChanges = dataAdapter;
						}
					foreach (DataRow dr in localIds.Tables[tbl.name].Rows)
						{
						DataRow row = tblComms.NewRow();
						row["publicId"] = dr[tbl.publicId];
						row["localId"] = dr[tbl.localId];
						if (!PublicLocalIdHash.ContainsKey(row["publicId"]))
							{
							PublicLocalIdHash.Add(row["publicId"], row["localId"]);
							tblComms.Rows.Add(row);
							}
						else
							{
							// A public id seen twice throws "got id", which rolls back the whole
							// step.
							throw new Exception("got id");
							}
						if (tbl.name == "sharechanges")
							{
							if (!SeenTempActivityBaseIds.ContainsKey(dr[strId]))
								SeenTempActivityBaseIds.Add(dr[strId], null);
							}
						if (tbl.name == "activitiesshares")
							{
							if (!SeenTempActivityBaseIds.ContainsKey(dr[strId]))
								SeenTempActivityBaseIds.Add(dr[strId], null);
							}
						}
					}

				// All TABLES2 tables are filled before any is processed, so the notes table exists
				// when activitiesnotes rows look up their notes.
				foreach (DbTable tbl in TABLES2)
					{
					FbDataAdapter dataAdapter = new FbDataAdapter();
					dataAdapter.SelectCommand = new FbCommand(tbl.selectSql, conn, trans);
					dataAdapter.Fill(localIds, tbl.name);
					}
				foreach (DbTable tbl in TABLES2)
					{
					// The syncs table is copied into Comms with its sync state and reason.
					if (tbl.name == "syncs")
						{
						foreach (DataRow dr in localIds.Tables[tbl.name].Rows)
							{
							DataRow row = tblComms.NewRow();
							row["publicId"] = dr[tbl.publicId];
							row["localId"] = dr[tbl.localId];
							row["syncState"] = dr["syncState"];
							row["syncReason"] = dr["syncReason"];
							if (!PublicLocalIdHash.ContainsKey(row["publicId"]))
								{
								PublicLocalIdHash.Add(row["publicId"], row["localId"]);
								tblComms.Rows.Add(row);
								}
							else
								{
								throw new Exception("got id");
								}
							}
						continue;
						}
					// For tables tied to an activity base, rows whose base appears in a share
					// change or share are kept out of Comms. For activitybases rows of such bases,
					// their tempId is recorded in SeenTempActivityBaseIds instead.
					if (tbl.hasActivityBase)
						{

						foreach (DataRow dr in localIds.Tables[tbl.name].Rows)
							{
							// Check the table to see that this activitybase is in activitybases
							// if not skip
							if (tbl.name == "activitybases")
								{
								strId = "id";
								}
							else
								{
								strId = "activitybaseid";
								}
							if (tbl.name == "activitybases" && SeenTempActivityBaseIds.ContainsKey(dr[strId]))
								{
								SeenTempActivityBaseIds[dr[strId]] = dr[tbl.localId];
								}
							if (!SeenTempActivityBaseIds.ContainsKey(dr[strId]))
								{
								DataRow row = tblComms.NewRow();
								row["publicId"] = dr[tbl.publicId];
								row["localId"] = dr[tbl.localId];
								if (!PublicLocalIdHash.ContainsKey(row["publicId"]))
									{
									PublicLocalIdHash.Add(row["publicId"], row["localId"]);
									tblComms.Rows.Add(row);
									}
								else
									{
									throw new Exception("got id");
									}
								// For each activitiesnotes row added, its note is added too, with
								// the note's sync state and reason. A note already in Comms is
								// skipped silently rather than throwing.
								if (tbl.name == "activitiesnotes")
									{
									DataRow[] rows = localIds.Tables["notes"].Select("Id = '" + dr["noteId"] + "'");
									foreach (DataRow drb in rows)
										{
										DataRow rowb = tblComms.NewRow();
										// The activitiesnotes DbTable names "Id" and "tempId", the
										// same columns the notes table uses.
										rowb["publicId"] = drb[tbl.publicId];
										rowb["localId"] = drb[tbl.localId];
										rowb["syncState"] = drb["syncState"];
										rowb["syncReason"] = drb["syncReason"];
										if (!PublicLocalIdHash.ContainsKey(rowb["publicId"]))
											{
											PublicLocalIdHash.Add(rowb["publicId"], rowb["localId"]);
											tblComms.Rows.Add(rowb);
											}
										}
									}
								}
							}
						}
					}

				// Go through the sharechanges row and update the 
				DbTable tempActivityBase = TABLES[0];
				// The counter ends as the highest activitybases tempid, never below 102. New base
				// ids continue above it in steps of 100: from a maximum of 502 they are 602 and
				// 702, keeping the remainder 2 of activity bases.
				foreach (DataRow dr in localIds.Tables["activitybases"].Rows)
					{
					if ((int)(dr["tempid"]) > activityBaseIdIncrement)
						{
						activityBaseIdIncrement = (int)(dr["tempid"]);
						}
					}
				foreach (DataRow dr in localIds.Tables[tempActivityBase.name].Rows)
					{
					// A non-null entry means an activitybases row exists for that base, so the
					// share change takes that row's tempId.
					if (SeenTempActivityBaseIds.ContainsKey(dr["activitybaseid"]) && SeenTempActivityBaseIds[dr["activitybaseid"]] != null)
						{
						dr["tempactivitybaseid"] = SeenTempActivityBaseIds[dr["activitybaseid"]];
						}
					else if (!PublicLocalIdHash.ContainsKey(dr["activitybaseid"]))
						{
						// A base with no Comms entry yet gets a new mapping row with a fresh id;
						// otherwise the existing mapping is reused.
						DataRow row = tblComms.NewRow();
						row["publicId"] = dr["activitybaseid"];
						row["localId"] = activityBaseIdIncrement + 100;
						activityBaseIdIncrement += 100;
						tblComms.Rows.Add(row);
						dr["tempactivitybaseid"] = row["localId"];
						PublicLocalIdHash.Add(dr["activitybaseid"], row["localId"]);
						}
					else
						{
						dr["tempactivitybaseid"] = PublicLocalIdHash[dr["activitybaseid"]];
						}
					}
				// The builder-generated UPDATE writes the tempactivitybaseid values back to
				// sharechanges.
				FbCommandBuilder shareBuilder = new FbCommandBuilder(daShareChanges);
				daShareChanges.UpdateCommand = shareBuilder.GetUpdateCommand();

				daShareChanges.Update(localIds, "sharechanges");

				// Fill an xmltable with all the applogentries
				FbDataAdapter appLogDataAdapter = new FbDataAdapter();
				appLogDataAdapter.SelectCommand = new FbCommand("Select * from AppLogEntries", conn, trans);
				appLogDataAdapter.Fill(localIds, "AppLogEntries");
				DataTable tblAppLogEntries = localIds.Tables["AppLogEntries"];
				foreach (DataRow dr in tblAppLogEntries.Rows)
					{
					// 3 is the xmlentity typeof activitieshare;
					if ((int)dr["ObjectType"] == 3)
						{
						//xmlentry with an activitishare
						DataRow[] rows = localIds.Tables["activitiesShares"].Select("Id = '" + dr["ObjectId"] + "'");
						if (rows != null && rows.Length != 0)
							{
							// The log entry takes the matching share's tempid; an entry whose
							// share is gone is left unchanged.
							dr["tempObjectId"] = rows[0]["tempid"];
							}
						}
					}
				shareBuilder = new FbCommandBuilder(appLogDataAdapter);
				appLogDataAdapter.UpdateCommand = shareBuilder.GetUpdateCommand();
				appLogDataAdapter.Update(localIds, "AppLogEntries");


				shareBuilder = new FbCommandBuilder(daComms);
				daComms.UpdateCommand = shareBuilder.GetUpdateCommand();
				// Comms is written last in the same transaction, so the share change, log and
				// Comms changes commit or roll back together.
				daComms.Update(localIds, "Comms");
				trans.Commit();
				}
			catch
				{
				if (trans != null)
					{
					trans.Rollback();
					}
				throw;
				}
			finally
				{
				conn.Close();
				if (trans != null)
					{
					trans.Dispose();
					}
				}
			}

		/// <summary>
		/// Flips one character: '0' becomes '1' and any other character becomes '0'. For example,
		/// "a0c" at position 1 gives "a1c", and "abc" gives "a0c".
		/// </summary>
		private static string RepopulateCommsFromSharesMakePublicId(string template, int position)
			{
			char[] retval = template.ToCharArray();
			retval[position] = (retval[position] == '0') ? '1' : '0';
			return new string(retval);
			}
		private static string RepopulateCommsFromSharesMakePublicId(string template1, string template2)
			{
			// Joins the first 16 characters of each template into a 32-character id; each template
			// needs at least 16 characters, or Substring throws.
			return template1.Substring(0, 16) + template2.Substring(0, 16);
			}
		private static string RepopulateCommsFromSharesMakePublicId(string template1, string template2, string template3)
			{
			// Takes 16 characters from the first template and 8 from each of the others, giving 32
			// characters.
			return template1.Substring(0, 16) + template2.Substring(0, 8) + template3.Substring(0, 8);
			}
		private static string RepopulateCommsFromSharesMakePublicId(DateTime dateTime)
			{
			DateTime newBase = new DateTime(2005, 1, 1);
			// Uses the milliseconds elapsed since a fixed base as text, pads it to 20 with zeros,
			// keeps its first 8 characters and pads to 32. Example: 1234.5 ms gives "1234.500"
			// followed by 24 zeros. The text uses the current culture's decimal separator.
			return dateTime.Subtract(newBase).TotalMilliseconds.ToString().PadRight(20, '0').Substring(0, 8).PadRight(32, '0');
			}
		/// <summary>
		/// Picks the overload by argument count and type: one DateTime, two with an int second
		/// (character flip), two strings, or three strings. It then records LocalId to PublicId in
		/// Comms, keeping commsByLocal and commsByPublic in step.
		/// </summary>
		private static void RepopulateCommsFromSharesHelper(DataTable tblComms, Hashtable commsByLocal, Hashtable commsByPublic, int localId, int syncState, params object[] prms)
			{
			string publicId;
			if (prms.Length == 1)
				publicId = RepopulateCommsFromSharesMakePublicId((DateTime)prms[0]);
			else
				if (prms.Length == 2)
				if (prms[1] is int)
					publicId = RepopulateCommsFromSharesMakePublicId((string)prms[0], (int)prms[1]);
				else
					publicId = RepopulateCommsFromSharesMakePublicId((string)prms[0], (string)prms[1]);
			else
				publicId = RepopulateCommsFromSharesMakePublicId((string)prms[0], (string)prms[1], (string)prms[2]);
			DataRow drComm;
			if (commsByLocal.ContainsKey(localId))
				{
				// Returns without change when the local id already maps to this public id, so
				// repeating a call with the same inputs leaves Comms as it is.
				if (commsByLocal[localId].ToString() == publicId)
					{
					return;
					}
				// An existing mapping is rewritten on its own Comms row.
				drComm = tblComms.Select("LocalId = " + localId)[0];
				}
			else
				{
				// "Increment the first four digits"
				int counter = 0;
				// For a new row, a public id already in use has 1 added to its first four hex
				// digits, so "1234…" becomes "1235…". After 1000 increments the loop stops and the
				// last candidate is used; int.Parse throws if those four characters are not hex.
				while (commsByPublic.ContainsKey(publicId) && counter++ < 1000)
					{
					publicId = (1 + int.Parse(publicId.Substring(0, 4), NumberStyles.HexNumber)).ToString("X") + publicId.Substring(4);
					}
				drComm = tblComms.NewRow();
				}
			drComm["LocalId"] = localId;
			drComm["PublicId"] = publicId;
			drComm["SyncState"] = syncState;
			// Every row this helper writes gets SyncReason 2.
			drComm["SyncReason"] = 2;
			// A row from NewRow stays Detached until added, which separates the new-row case from
			// the rewrite of an existing row.
			if (drComm.RowState == DataRowState.Detached)
				{
				tblComms.Rows.Add(drComm);
				commsByLocal.Add(localId, publicId);
				commsByPublic.Add(publicId, localId);
				}
			else
				{
				commsByLocal[localId] = publicId;
				commsByPublic[publicId] = localId;
				}
			}


		/// <summary>
		/// Rebuilds Comms public ids for shared activity bases, their activities and relations,
		/// private notes and their note links. Each new id is built from the public ids of related
		/// objects, and it all runs in one transaction.
		/// </summary>
		public static void RepopulateCommsFromShares(Upgrader.UpgradeResources res)
			{
			const int SYNCSTATEIDENTITY = 3;
			const int SYNCSTATECHANGED = 2;
			FbConnection conn = res.UpgradePersistor.Connection;
			conn.Open();
			FbTransaction trans = conn.BeginTransaction();
			string selStr = "SELECT * FROM Settings";
			FbDataAdapter daSettings = new FbDataAdapter();
			daSettings.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM Contacts";
			FbDataAdapter daContacts = new FbDataAdapter();
			daContacts.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM ActivitiesShares";
			FbDataAdapter daActivitiesShares = new FbDataAdapter();
			daActivitiesShares.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM ActivityBases";
			FbDataAdapter daActivityBases = new FbDataAdapter();
			daActivityBases.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM Activities";
			FbDataAdapter daActivities = new FbDataAdapter();
			daActivities.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM ActivitiesRelations";
			FbDataAdapter daActivitiesRelations = new FbDataAdapter();
			daActivitiesRelations.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM Notes";
			FbDataAdapter daNotes = new FbDataAdapter();
			daNotes.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM ActivitiesNotes";
			FbDataAdapter daActivitiesNotes = new FbDataAdapter();
			daActivitiesNotes.SelectCommand = new FbCommand(selStr, conn, trans);

			selStr = "SELECT * FROM Comms";
			FbDataAdapter daComms = new FbDataAdapter();
			daComms.SelectCommand = new FbCommand(selStr, conn, trans);
			DataSet ds = new DataSet();
			daSettings.Fill(ds, "Settings");
			daContacts.Fill(ds, "Contacts");
			daActivitiesShares.Fill(ds, "ActivitiesShares");
			daActivityBases.Fill(ds, "ActivityBases");
			daActivities.Fill(ds, "Activities");
			daActivitiesRelations.Fill(ds, "ActivitiesRelations");
			daNotes.Fill(ds, "Notes");
			daActivitiesNotes.Fill(ds, "ActivitiesNotes");
			daComms.Fill(ds, "Comms");
			DataTable tblSettings = ds.Tables["Settings"];
			DataTable tblContacts = ds.Tables["Contacts"];
			DataTable tblActivitiesShares = ds.Tables["ActivitiesShares"];
			DataTable tblActivityBases = ds.Tables["ActivityBases"];
			DataTable tblActivities = ds.Tables["Activities"];
			DataTable tblActivitiesRelations = ds.Tables["ActivitiesRelations"];
			DataTable tblNotes = ds.Tables["Notes"];
			DataTable tblActivitiesNotes = ds.Tables["ActivitiesNotes"];
			DataTable tblComms = ds.Tables["Comms"];
			ArrayList aActivityBases = new ArrayList();
			try
				{

				// IdentityId must hold the local user's integer contact id; a missing row or
				// non-numeric value throws before any change.
				int localIdentityId = int.Parse(tblSettings.Select("SettingsName = 'IdentityId'")[0]["stringValue"].ToString());

				Hashtable commsByLocalId = new Hashtable((tblComms.Rows).Count);
				Hashtable commsByPublicId = new Hashtable((tblComms.Rows).Count);
				// Clear out REFERALS, ARECIEVEOPTION, RECIEVEINVITATION, and INVITATION
				foreach (DataRow dr in tblComms.Rows)
					{
					// A local id's remainder mod 100 is the seed of the table that produced it.
					// Rows of the four listed object types are marked deleted, kept out of the
					// lookups, and removed from the database by the final Update.
					int localId = (int)(dr["LocalId"]) % 100;
					switch (localId)
						{
						case (int)Accomplice.Client.AppObjectType.AppReferral:
						case (int)Accomplice.Client.AppObjectType.AppReceiveOptions:
						case (int)Accomplice.Client.AppObjectType.AppReceiveInvitation: // (5), 
						case (int)Accomplice.Client.AppObjectType.AppInvitationResponse:// (7), 
							dr.Delete();
							break;
						default:
							commsByLocalId.Add(dr["LocalId"], dr["PublicId"]);
							commsByPublicId.Add(dr["PublicId"], dr["LocalId"]);
							break;
						}
					}
				foreach (DataRow dr in tblActivitiesShares.Rows)
					{
					// Only shares that have a Comms entry are used, and a share whose activity
					// base is gone is skipped.
					int localPublicShareId = (int)dr["Id"];
					if (!commsByLocalId.ContainsKey(localPublicShareId))
						continue;
					int localContactId = (int)dr["ContactId"];
					int localActivityBaseId = (int)dr["ActivityBaseId"];
					DataRow[] rowsActivityBase = tblActivityBases.Select("Id = " + localActivityBaseId);
					if (rowsActivityBase.Length == 0)
						continue;
					int localActivityBaseRequestor = (int)rowsActivityBase[0]["Requestor"];
					bool bIAmTheOwner = localActivityBaseRequestor == localIdentityId;
					// When the share's contact is the base's requestor, the base's public id
					// becomes 16 characters of the contact's public id plus 16 of the share's. It
					// gets SYNCSTATEIDENTITY if the local user is the requestor, otherwise
					// SYNCSTATECHANGED.
					if (localContactId == localActivityBaseRequestor)
						{
						RepopulateCommsFromSharesHelper(tblComms, commsByLocalId, commsByPublicId, localActivityBaseId, bIAmTheOwner ? SYNCSTATEIDENTITY : SYNCSTATECHANGED, commsByLocalId[localContactId].ToString(), commsByLocalId[localPublicShareId].ToString());
						aActivityBases.Add(localActivityBaseId);
						}
					// The contact's own activity for the base gets 16 characters of the contact's
					// and 16 of the base's public id. The base id is read after the step above may
					// have rewritten it, so the activity uses the new value.
					DataRow[] rowsActivities = tblActivities.Select(string.Format("ActivityBaseId = {0} AND Owner = {1}", localActivityBaseId, localContactId));
					if (rowsActivities.Length > 0)
						{
						DataRow drActivity = rowsActivities[0];
						int localPublicActivityId = (int)drActivity["Id"];
						bool bIAmThisOwner = ((int)drActivity["Owner"] == localIdentityId);
						RepopulateCommsFromSharesHelper(tblComms, commsByLocalId, commsByPublicId, localPublicActivityId, bIAmThisOwner ? SYNCSTATEIDENTITY : SYNCSTATECHANGED, commsByLocalId[localContactId].ToString(), commsByLocalId[localActivityBaseId].ToString());
						DataRow[] rowsActivtyRelations = tblActivitiesRelations.Select("ActivityId = " + localPublicActivityId);
						foreach (DataRow drRelation in rowsActivtyRelations)
							{
							int localPublicRelationId = (int)drRelation["Id"];
							string publicPublicRelationId = commsByLocalId[localPublicActivityId].ToString();
							int localOwnerId = (int)drRelation["Owner"];
							string publicOwnerId = commsByLocalId[localOwnerId].ToString();
							// A relation with null SharedTo counts as shared to the local user.
							// Its id joins 16 characters of the activity's new public id with 8 of
							// the owner's and 8 of the SharedTo contact's. Every referenced
							// contact needs a Comms entry, because a missing key gives null and
							// ToString throws.
							int localSharedTo = drRelation.IsNull("SharedTo") ? localIdentityId : (int)drRelation["SharedTo"];
							string publicSharedToId = commsByLocalId[localSharedTo].ToString();
							// Identity state applies when the local user owns the activity and the
							// relation is shared to someone else.
							bool bTheirs = bIAmThisOwner && !(localSharedTo == localIdentityId);
							RepopulateCommsFromSharesHelper(tblComms, commsByLocalId, commsByPublicId, localPublicRelationId, bTheirs ? SYNCSTATEIDENTITY : SYNCSTATECHANGED, publicPublicRelationId, publicOwnerId, publicSharedToId);
							}
						}
					}



				// Set the Tempid for notes:
				Hashtable notesPrivacyStatus = new Hashtable();
				foreach (DataRow dr in tblNotes.Rows)
					{
					int localNoteId = (int)dr["Id"];
					bool bAddNote = false;
					// Only notes with Privacy 1 that are linked through ActivitiesNotes to a base
					// present in Comms get a new id, built from their Created time.
					// notesPrivacyStatus records whether the local user owns each of them.
					if ((int)dr["Privacy"] == 1)
						{
						DataRow[] rowsNote = tblActivitiesNotes.Select("NoteId = " + localNoteId);
						foreach (DataRow drNote in rowsNote)
							{
							int localNoteActivityBaseId = (int)drNote["ActivityBaseId"];
							if (commsByLocalId.ContainsKey(localNoteActivityBaseId))
								{
								bAddNote = true;
								break;
								}
							}

						}
					if (bAddNote)
						{
						RepopulateCommsFromSharesHelper(tblComms, commsByLocalId, commsByPublicId, localNoteId, SYNCSTATEIDENTITY, (DateTime)dr["Created"]);
						notesPrivacyStatus.Add(localNoteId, (int)dr["Owner"] == localIdentityId);
						}
					}
				// aActivityBases lists bases whose share contact was the requestor and can hold
				// one base more than once. A repeat produces the same ids, and the helper's early
				// return leaves Comms unchanged.
				foreach (int shareId in aActivityBases)
					{
					DataRow[] rowsRelations = tblActivitiesNotes.Select(string.Format("ActivityBaseId = {0}", shareId));
					foreach (DataRow drRelation in rowsRelations)
						{
						int localRelationId = (int)drRelation["Id"];
						string publicShareId = commsByLocalId[shareId].ToString();
						int localNoteId = (int)drRelation["NoteId"];
						// Links to notes not handled above are left alone; the others get 16
						// characters of the base's public id plus 16 of the note's.
						if (notesPrivacyStatus.ContainsKey(localNoteId) )
							{
							string publicNoteId = commsByLocalId[localNoteId].ToString();
							bool bTheirs = (bool)notesPrivacyStatus[localNoteId];
							RepopulateCommsFromSharesHelper(tblComms, commsByLocalId, commsByPublicId, localRelationId, bTheirs ? SYNCSTATEIDENTITY : SYNCSTATECHANGED, publicShareId, publicNoteId); 
							}
						}
					}

				// Insert, update and delete commands are all generated, because Comms now holds
				// new, rewritten and deleted rows.
				FbCommandBuilder builder = new FbCommandBuilder(daComms);
				daComms.InsertCommand = builder.GetInsertCommand();
				daComms.UpdateCommand = builder.GetUpdateCommand();
				daComms.DeleteCommand = builder.GetDeleteCommand();
				daComms.Update(tblComms);
				trans.Commit();
				}
			catch
				{
				if (trans != null)
					{
					trans.Rollback();
					}
				throw;
				}
			finally
				{
				if (conn != null)
					{
					conn.Close();
					}
				if (trans != null)
					{
					trans.Dispose();
					}
				}
			}

		/// <summary>
		/// Recalculates the hash of the entry id stored with each Outlook sync record.
		/// </summary>
		/// <param name="res"></param>
		public static void RecalculateOLSyncHashCodes(Upgrader.UpgradeResources res)
			{
			// Recomputes hashentryid for every outlooksyncs row from its stored entryid bytes, in
			// one transaction.
			FbConnection conn = res.UpgradePersistor.Connection;
			FbTransaction trans = null;
			try
				{
				conn.Open();
				trans = conn.BeginTransaction();

				using (FbCommand getExisting = new FbCommand("SELECT id, entryid FROM outlooksyncs", conn, trans))
					{
					using (FbCommand setHash = new FbCommand("UPDATE outlooksyncs SET hashentryid=@hash WHERE id=@id", conn, trans))
						{
						setHash.Prepare();
						setHash.Parameters.Add("@id", FbDbType.Integer);
						setHash.Parameters.Add("@hash", FbDbType.Integer);

						FbDataReader reader = getExisting.ExecuteReader();
						// One 10000-byte buffer is reused for every row. GetBytes copies at most
						// that many bytes and returns the count, so an entry id longer than 10000
						// bytes is hashed on its first 10000 bytes only.
						byte[] buffer = new byte[10000];
						while (reader.Read())
							{
							int id = reader.GetInt32(0);
							long length = reader.GetBytes(1, 0L, buffer, 0, buffer.Length);
							// Copying exactly length bytes makes the hash cover only this row's
							// data, not bytes left in the buffer from a longer earlier row.
							byte[] eid = new byte[length];
							Array.Copy(buffer, 0L, eid, 0L, length);
							int hash = ByteArrayExt.GetHashCode(eid);

							setHash.Parameters["@id"].Value = id;
							setHash.Parameters["@hash"].Value = hash;
							// Each row is updated by its integer id, which CopyOutlookIds assigns.
							int retval = setHash.ExecuteNonQuery();
							}
						}
					}

				trans.Commit();
				}
			catch
				{
				if (trans != null)
					{
					trans.Rollback();
					}
				throw;
				}
			finally
				{
				conn.Close();

				if (trans != null)
					{
					trans.Dispose();
					}
				}
			}
		}
	}
