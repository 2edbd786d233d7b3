using System;
using System.Collections;
using System.Data;
using System.Diagnostics;

namespace Solnotec
{
	/// <summary>
	/// The activity audit log, kept in the AppLogEntries and AppLogFieldEntries tables of
	/// App.Controller. A container entry records one user action; the field entries added while
	/// it is open record the old and new value of each field the action changed. Entries added
	/// while a container is open name it in ContainerId.
	/// </summary>
	public static class AppLog
	{
		/// <summary>Kind of object an entry is about (AppLogEntries.ObjectType).</summary>
		public enum ObjectTypes
		{
			Activity = 1,
			Note = 2,
			ActivityShare = 3,
			ActivityNote = 4,
			ActivityRelation = 5,
			ActivityBase = 6
		}

		/// <summary>
		/// What was done (AppLogEntries.ActionType). The numbers name the kind of action:
		/// 1 create/add, 2 modify, 3 delete, 4 invite, 5 execute (accept), 6 reject, 7 drop,
		/// 8 share change.
		/// </summary>
		public enum UserActions
		{
			CreateActivity = 1,
			CreateNote = 1,
			ChangeActivity = 2,
			ChangeNote = 2,
			DeleteActivity = 3,
			DeleteNote = 3,
			RemoveNoteLink = 3,
			RemoveActivityRelation = 3,
			ReceiveShare = 4,
			AcceptShare = 5,
			RejectShare = 6,
			DropShare = 7,
			ChangeShare = 8
		}

		public enum ActionTypes
		{
			Add = 1
		}

		[ThreadStatic] private static Stack openContainers;
		[ThreadStatic] private static Controller.InheritedAppLogEntry lastContainer;

		private static Stack OpenContainers
		{
			get { return openContainers == null ? (openContainers = new Stack()) : openContainers; }
		}

		/// <summary>
		/// Adds an entry and keeps it open, so that the entries that follow, until
		/// CloseContainerEntry, belong to it. sharedOutTime (a DateTime or null) is when the
		/// sender made the change, for changes received from others.
		/// </summary>
		public static Controller.InheritedAppLogEntry OpenContainerEntry(ObjectTypes objectType, int objectId, UserActions action, int contactId, object sharedOutTime, string description)
		{
			Controller.InheritedAppLogEntry entry = AddEntry(objectType, objectId, (int)action, contactId, sharedOutTime, description, null);
			OpenContainers.Push(entry);
			lastContainer = entry;
			return entry;
		}

		public static void CloseContainerEntry()
		{
			CloseContainerEntry(false);
		}

		/// <summary>
		/// Closes the innermost open container; it stays the last container, which field changes
		/// of the same object still go to. removeIfEmpty ends the last container too (when none
		/// is open) and takes it out of the log if it got no field entries.
		/// </summary>
		public static void CloseContainerEntry(bool removeIfEmpty)
		{
			Controller.InheritedAppLogEntry entry = OpenContainers.Count > 0 ? (Controller.InheritedAppLogEntry)OpenContainers.Pop() : lastContainer;
			lastContainer = removeIfEmpty ? null : entry;
			if (removeIfEmpty && Util.IsRowThere(entry)
				&& App.Controller.AppLogFieldEntries.Select("FE_EntryId = " + entry.Id).Length == 0)
				entry.Delete();
		}

		/// <summary>Adds a single entry (inside the open container, if any).</summary>
		public static Controller.InheritedAppLogEntry Add(ObjectTypes objectType, int objectId, ActionTypes action, int contactId, object sharedOutTime, string description, string notificationMessage)
		{
			return AddEntry(objectType, objectId, (int)action, contactId, sharedOutTime, description, notificationMessage);
		}

		/// <summary>
		/// Records a field change under the innermost open container, or else under the last
		/// container when it is about the same object; otherwise nothing is recorded.
		/// </summary>
		public static void AddFieldEntry(int objectId, string fieldName, string valueBefore, string valueAfter)
		{
			Controller.InheritedAppLogEntry container = OpenContainers.Count > 0 ? (Controller.InheritedAppLogEntry)OpenContainers.Peek() : lastContainer;
			if (!Util.IsRowThere(container) || (OpenContainers.Count == 0 && container.ObjectId != objectId))
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Field change of " + fieldName + " outside a container entry is not logged", "APPLOG");
				return;
			}
			Controller.InheritedAppLogFieldEntriesDataTable table = App.Controller.AppLogFieldEntries;
			Controller.InheritedAppLogFieldEntry fieldEntry = table.NewAppLogFieldEntry(objectId, fieldName,
				Fit(valueBefore, table.FE_ValueBeforeColumn), Fit(valueAfter, table.FE_ValueAfterColumn));
			fieldEntry.FE_EntryId = container.Id;
			fieldEntry.appLogEntry = container;
			table.AddAppLogFieldEntry(fieldEntry);
			container.fieldEntries = null;
		}

		/// <summary>An enum field change, logged by member names.</summary>
		public static void AddFieldEntry(int objectId, string fieldName, int valueBefore, int valueAfter, Type enumType)
		{
			AddFieldEntry(objectId, fieldName, EnumName(enumType, valueBefore), EnumName(enumType, valueAfter));
		}

		/// <summary>
		/// Reads the entries matching the SQL where clause (and their field entries) from the
		/// database into App.Controller and returns them.
		/// </summary>
		public static Controller.InheritedAppLogEntry[] Load(string whereClause)
		{
			App.Persistor.LoadAppLog(App.Controller, whereClause);
			ArrayList entries = new ArrayList();
			foreach (DataRow row in App.Controller.AppLogEntries.Select(whereClause))
				entries.Add(row);
			return (Controller.InheritedAppLogEntry[])entries.ToArray(typeof(Controller.InheritedAppLogEntry));
		}

		private static Controller.InheritedAppLogEntry AddEntry(ObjectTypes objectType, int objectId, int action, int contactId, object sharedOutTime, string description, string notificationMessage)
		{
			Controller.InheritedAppLogEntriesDataTable table = App.Controller.AppLogEntries;
			Controller.InheritedAppLogEntry entry = table.NewAppLogEntry();
			entry.ObjectType = (int)objectType;
			entry.ObjectId = objectId;
			entry.ActionType = action;
			entry.ContactId = contactId;
			entry.NullableSharedOutTime = sharedOutTime;
			entry.Description = Fit(description, table.DescriptionColumn);
			if (notificationMessage != null) entry.NotificationMessage = Fit(notificationMessage, table.NotificationMessageColumn);
			if (OpenContainers.Count > 0) entry.ContainerId = ((Controller.InheritedAppLogEntry)OpenContainers.Peek()).Id;
			table.AddAppLogEntry(entry);
			return entry;
		}

		private static string Fit(string value, DataColumn column)
		{
			if (value == null) value = "";
			return column.MaxLength > 0 ? Util.TruncateString(value, column.MaxLength) : value;
		}

		private static string EnumName(Type enumType, int value)
		{
			string name = Enum.GetName(enumType, value);
			return name != null ? name : value.ToString();
		}
	}
}
