/*
 * Copies Outlook item data between a MAPI message and in-memory values, in a general part plus
 * nested miscellaneous, reminder and contacts parts that each keep a prefix and a property table.
 * FromIMessage reads the notes body, the Keywords categories and the companies list, then passes
 * the same message to each nested part in turn. ToIMessage, reached through the public Set, writes
 * the general values and then the miscellaneous and reminder parts. Each write deletes the
 * property first and sets it only when a value is present, so a null value clears the property on
 * the message.
 */
namespace MAPI33.Helpers.Outlook
{
	using System;
	using System.Collections;

	using MAPI33.MapiTypes;
	using MAPI33.NamedProps.Outlook;
	using MAPI33.WellKnownValues;

	using Guid = System.Guid;

	[Serializable]
	public class Adjustable
	{
		/// <summary>
		/// Does nothing in this base class; a derived class may override it to handle a tag and its
		/// value.
		/// </summary>
		protected virtual void AdjustValues(string tag, object value)
		{
		}
	}

	[Serializable]
	public partial class OutlookCommon : Adjustable
	{
		internal string prefix;
		internal Hashtable props;

		public partial class CommonMiscellaneous : Adjustable
		{
			private string prefix;
			private Hashtable props;

			/// <summary>
			/// The table is stored by reference, so this part and the caller share one Hashtable
			/// object.
			/// </summary>
			internal CommonMiscellaneous(string prefix, Hashtable props)
			{
				this.prefix = prefix;
				this.props = props;
			}

			/// <summary>
			/// Importance is written as its int value only when it is not null. Sensitivity is
			/// always written: Private when the Private flag is true, Normal otherwise. An
			/// exception from Set is swallowed, so a failed write leaves that property deleted.
			/// </summary>
			internal void ToIMessage(IMessage message)
			{
				Property.Delete(message, Tags.ptagImportance);
				if (Importance != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.ptagImportance, (object) (int) Importance));
					}
					catch (Exception)
					{
					}
				}

				Property.Delete(message, Tags.ptagSensitivity);
				try
				{
					if (Private)
					{
						Property.Set(message, Value.Create(Tags.ptagSensitivity, (object) (int) PR_SENSITIVITY.Private));
					}
					else
					{
						Property.Set(message, Value.Create(Tags.ptagSensitivity, (object) (int) PR_SENSITIVITY.Normal));
					}
				}
				catch (Exception)
				{
				}
			}
		}

		public partial class CommonReminder : Adjustable
		{
			private string prefix;
			private Hashtable props;

			internal CommonReminder(string prefix, Hashtable props)
			{
				this.prefix = prefix;
				this.props = props;
			}

			/// <summary>
			/// Each reminder property has its own delete, null check and try block, so one value
			/// that fails to write does not stop the ones after it.
			/// </summary>
			internal void ToIMessage(IMessage message)
			{
				Property.Delete(message, Common.ReminderSet);
				if (ReminderSet != null)
				{
					try
					{
						Property.Set(message, Common.ReminderSet, Value.Create(Common.ReminderSet, (object) ReminderSet));
					}
					catch (Exception)
					{
					}
				}

				Property.Delete(message, Common.ReminderTime);
				if (ReminderTime != null)
				{
					try
					{
						Property.Set(message, Common.ReminderTime, Value.Create(Common.ReminderTime, (object) ReminderTime));
					}
					catch (Exception)
					{
					}
				}

				Property.Delete(message, Common.ReminderNextTime);
				if (ReminderNextTime != null)
				{
					try
					{
						Property.Set(message, Common.ReminderNextTime, Value.Create(Common.ReminderNextTime, (object) ReminderNextTime));
					}
					catch (Exception)
					{
					}
				}

				Property.Delete(message, Common.ReminderMinutesBeforeStart);
				if (ReminderMinutesBeforeStart != null)
				{
					try
					{
						Property.Set(message, Common.ReminderMinutesBeforeStart, Value.Create(Common.ReminderMinutesBeforeStart, (object) ReminderMinutesBeforeStart));
					}
					catch (Exception)
					{
					}
				}

				Property.Delete(message, Common.ReminderOverrideDefault);
				if (ReminderOverrideDefault != null)
				{
					try
					{
						Property.Set(message, Common.ReminderOverrideDefault, Value.Create(Common.ReminderOverrideDefault, (object) ReminderOverrideDefault));
					}
					catch (Exception)
					{
					}
				}

				Property.Delete(message, Common.ReminderPlaySound);
				if (ReminderPlaySound != null)
				{
					try
					{
						Property.Set(message, Common.ReminderPlaySound, Value.Create(Common.ReminderPlaySound, (object) ReminderPlaySound));
					}
					catch (Exception)
					{
					}
				}

				Property.Delete(message, Common.ReminderSoundFile);
				if (ReminderSoundFile != null)
				{
					try
					{
						Property.Set(message, Common.ReminderSoundFile, Value.Create(Common.ReminderSoundFile, (object) ReminderSoundFile));
					}
					catch (Exception)
					{
					}
				}
			}
		}

		public partial class CommonContacts : Adjustable
		{
			private string prefix;
			private Hashtable props;

			internal CommonContacts(string prefix, Hashtable props)
			{
				this.prefix = prefix;
				this.props = props;
			}

			internal void ToIMessage(IMessage message)
			{
			}
		}

		internal CommonMiscellaneous miscellaneous;
		internal CommonReminder reminder;
		internal CommonContacts contacts;

		/// <summary>
		/// A read counts only when Get returns OK, the value is not null and IfError finds no error
		/// in it; otherwise the current Notes, Categories or Companies value stays as it was.
		/// </summary>
		internal virtual void FromIMessage(IMessage message)
		{
			Value value = null;

			if (Property.Get(message, Tags.PR_IMAIL_CONTENT, out value) == MAPI_ERROR.OK && value != null && Property.IfError(value) == MAPI_ERROR.OK)
			{
				Notes = value.ToString();
			}

			value = null;
			// The categories live in the named property Keywords in the PS_PUBLIC_STRINGS set,
			// typed as multi-valued 8-bit strings, so the value is cast to MapiStringArray to get
			// the string array.
			if (Property.Get(message, new MAPINAMEIDString(new Guid(MAPINAMEIDGUIDS.PS_PUBLIC_STRINGS), "Keywords", TagTypes.PT_MV_STRING8), out value) == MAPI_ERROR.OK && value != null && Property.IfError(value) == MAPI_ERROR.OK)
			{
				Categories = ((MapiStringArray) value).Value;
			}

			value = null;
			if (Property.Get(message, Common.Companies, out value) == MAPI_ERROR.OK && value != null && Property.IfError(value) == MAPI_ERROR.OK)
			{
				Companies = ((MapiStringArray) value).Value;
			}

			miscellaneous.FromIMessage(message);
			reminder.FromIMessage(message);
			contacts.FromIMessage(message);
		}

		/// <summary>
		/// The delete comes before the null check, so a null Notes, Categories or Companies removes
		/// the old value from the message instead of keeping it.
		/// </summary>
		internal virtual void ToIMessage(IMessage message)
		{
			Property.Delete(message, Tags.PR_IMAIL_CONTENT);
			if (Notes != null)
			{
				try
				{
					Property.Set(message, Value.Create(Tags.PR_IMAIL_CONTENT, Notes));
				}
				catch (Exception)
				{
				}
			}

			Property.Delete(message, new MAPINAMEIDString(new Guid(MAPINAMEIDGUIDS.PS_PUBLIC_STRINGS), "Keywords", TagTypes.PT_MV_STRING8));
			if (Categories != null)
			{
				try
				{
					// The Keywords name is built twice here, once as the property to set and once
					// as the tag of the value; it must match the name used for the delete and in
					// FromIMessage.
					Property.Set(message, new MAPINAMEIDString(new Guid(MAPINAMEIDGUIDS.PS_PUBLIC_STRINGS), "Keywords", TagTypes.PT_MV_STRING8), Value.Create(new MAPINAMEIDString(new Guid(MAPINAMEIDGUIDS.PS_PUBLIC_STRINGS), "Keywords", TagTypes.PT_MV_STRING8), Categories));
				}
				catch (Exception)
				{
				}
			}

			Property.Delete(message, Common.Companies);
			if (Companies != null)
			{
				try
				{
					Property.Set(message, Common.Companies, Value.Create(Common.Companies, Companies));
				}
				catch (Exception)
				{
				}
			}

			miscellaneous.ToIMessage(message);
			reminder.ToIMessage(message);
		}

		public CommonMiscellaneous Miscellaneous { get { return miscellaneous; } }
		public CommonReminder Reminder { get { return reminder; } }
		public CommonContacts Contacts { get { return contacts; } }

		// Set structure to a message
		public void Set(IMessage message)
		{
			ToIMessage(message);
		}
	}
}
