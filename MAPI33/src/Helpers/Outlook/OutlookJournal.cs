/*
 * Maps an Outlook journal entry between this object's fields and a MAPI message. FromIMessage lets
 * the base class read shared data first, then copies subject, journal type, start, duration, end
 * and the four document flags from the message. A property that cannot be read leaves its field at
 * its prior value. ToIMessage has the base class write first, then deletes and rewrites each
 * journal property. It also writes the message class, and it derives the type string properties
 * from JournalType through JournalTypeString.
 */
using System;
using MAPI33.Internals;

namespace MAPI33.Helpers.Outlook
{
	/// <summary>Summary description for OutlookJournal.</summary>
	[Serializable()]
	public sealed partial class OutlookJournal : OutlookCommon
	{
		#region enums
		/// <summary>
		/// These values are what ToIMessage writes as the icon index and what FromIMessage casts
		/// the icon index back into, so the number itself identifies the journal type.
		/// </summary>
		public enum JournalTypes
		{
			EMailMessage = 1538,
			Conversation = 1537,
			MicrosoftVisio = 3,
			MeetingResponse = 1540,
			MeetingRequest = 1539,
			TaskResponse = 1543,
			TaskRequest = 1542,
			PhoneCall = 1546,
			Note = 1544,
			Fax = 1545,
			Task = 1547,
			MeetingCancellation = 1556,
			Meeting = 1555,
			Letter = 1548,
			Document = 1554,
			RemoteSession = 1557
		}
		#endregion

		#region fields
		#endregion

		#region private methods
		/// <summary>
		/// Returns the display label for JournalType. For example, PhoneCall (1546) yields "Phone
		/// call". An icon index read from a message that matches no member here still casts into
		/// the enum and falls to the default label.
		/// </summary>
		private string JournalTypeString()
		{
			switch (this.JournalType)
			{
				case JournalTypes.EMailMessage:
					return "E-mail Message";
				case JournalTypes.Conversation:
					return "Conversation";
				case JournalTypes.MicrosoftVisio:
					return "Microsoft Visio";
				case JournalTypes.MeetingResponse:
					return "Meeting response";
				case JournalTypes.MeetingRequest:
					return "Meeting request";
				case JournalTypes.TaskResponse:
					return "Task response";
				case JournalTypes.TaskRequest:
					return "Task request";
				case JournalTypes.PhoneCall:
					return "Phone call";
				case JournalTypes.Note:
					return "Note";
				case JournalTypes.Fax:
					return "Fax";
				case JournalTypes.Task:
					return "Task";
				case JournalTypes.MeetingCancellation:
					return "Meeting cancellation";
				case JournalTypes.Meeting:
					return "Meeting";
				case JournalTypes.Letter:
					return "Letter";
				case JournalTypes.Document:
					return "Document";
				case JournalTypes.RemoteSession:
					return "Remote session";
				default:
					return "Unknown journal type";
			}
		}
		#endregion

		#region public constructors
		public OutlookJournal()
			: base()
		{
			// Starting at 0 means a message with no readable Duration property loads as a zero
			// duration.
			Duration = 0;
		}
		#endregion

		#region internal methods
		/// <summary>
		/// Each read runs only when Get returns S_OK, yields a non-null value and IfError reports
		/// S_OK. This skips absent or error-typed properties instead of casting them. The casts
		/// still assume the stored MAPI type matches, so a different type would throw
		/// InvalidCastException.
		/// </summary>
		internal override void FromIMessage(IMessage message)
		{
			MAPI33.MapiTypes.Value val = null;

			base.FromIMessage(message);

			val = null;
			if (Property.Get(message, Tags.ptagSubject, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Subject = val.ToString();

			val = null;
			// The integer goes into the enum without a range check. An index such as 1600 is kept
			// as is and later labelled "Unknown journal type".
			if (Property.Get(message, Tags.ptagIconIndex, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.JournalType = (OutlookJournal.JournalTypes)((MAPI33.MapiTypes.MapiInt32)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.Journal.Start, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Start = ((MAPI33.MapiTypes.MapiSysTime)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.Journal.Duration, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Duration = ((MAPI33.MapiTypes.MapiInt32)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.Journal.End, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.End = ((MAPI33.MapiTypes.MapiSysTime)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.Journal.DocPrinted, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.DocPrinted = ((MAPI33.MapiTypes.MapiBoolean)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.Journal.DocSaved, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.DocSaved = ((MAPI33.MapiTypes.MapiBoolean)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.Journal.DocRouted, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.DocRouted = ((MAPI33.MapiTypes.MapiBoolean)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.Journal.DocPosted, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.DocPosted = ((MAPI33.MapiTypes.MapiBoolean)val).Value;
		}

		/// <summary>
		/// Every property is deleted before it is set, so a field with no value leaves the property
		/// absent rather than stale. Exceptions from Set are caught and ignored, so one failing
		/// property does not stop the later ones from being written.
		/// </summary>
		internal override void ToIMessage(IMessage message)
		{
			base.ToIMessage(message);

			// The message class is always replaced with IPMActivity, whatever the base class
			// wrote.
			Property.Delete(message, Tags.PR_MESSAGE_CLASS_A);
			if (WellKnownValues.PR_MESSAGE_CLASS.IPMActivity != null)
			{
				try
				{
					Property.Set(message, MapiTypes.Value.Create(Tags.PR_MESSAGE_CLASS_A, WellKnownValues.PR_MESSAGE_CLASS.IPMActivity));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, Tags.ptagSubject);
			if (this.Subject != null)
			{
				try
				{
					Property.Set(message, MapiTypes.Value.Create(Tags.ptagSubject, this.Subject));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, Tags.ptagIconIndex);
			if (((int)JournalType) != null)
			{
				try
				{
					Property.Set(message, MapiTypes.Value.Create(Tags.ptagIconIndex, (int)this.JournalType));
				}
				catch (System.Exception)
				{
				}
			}

			// Type and TypeDescription both receive the same label derived from JournalType, and
			// neither is read back by FromIMessage. For example, TaskRequest writes icon index
			// 1542 and "Task request" into both properties.
			Property.Delete(message, NamedProps.Outlook.Journal.Type);
			if (JournalTypeString() != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.Type, MapiTypes.Value.Create(NamedProps.Outlook.Journal.Type, this.JournalTypeString()));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.Journal.TypeDescription);
			if (JournalTypeString() != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.TypeDescription, MapiTypes.Value.Create(NamedProps.Outlook.Journal.TypeDescription, this.JournalTypeString()));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.Journal.Start);
			if (Start != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.Start, MapiTypes.Value.Create(NamedProps.Outlook.Journal.Start, this.Start));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.Journal.Duration);
			if (((int)Duration) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.Duration, MapiTypes.Value.Create(NamedProps.Outlook.Journal.Duration, (int)this.Duration));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.Journal.End);
			if (End != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.End, MapiTypes.Value.Create(NamedProps.Outlook.Journal.End, this.End));
				}
				catch (System.Exception)
				{
				}
			}

			// All four document flags are written on every save, so a false value overwrites an
			// earlier true in the message.
			Property.Delete(message, NamedProps.Outlook.Journal.DocPrinted);
			if (((bool)DocPrinted) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.DocPrinted, MapiTypes.Value.Create(NamedProps.Outlook.Journal.DocPrinted, this.DocPrinted));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.Journal.DocSaved);
			if (((bool)DocSaved) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.DocSaved, MapiTypes.Value.Create(NamedProps.Outlook.Journal.DocSaved, this.DocSaved));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.Journal.DocRouted);
			if (((bool)DocRouted) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.DocRouted, MapiTypes.Value.Create(NamedProps.Outlook.Journal.DocRouted, this.DocRouted));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.Journal.DocPosted);
			if (((bool)DocPosted) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Journal.DocPosted, MapiTypes.Value.Create(NamedProps.Outlook.Journal.DocPosted, this.DocPosted));
				}
				catch (System.Exception)
				{
				}
			}
		}
		#endregion
	}
}
