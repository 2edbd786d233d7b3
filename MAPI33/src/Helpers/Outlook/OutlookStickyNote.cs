/*
 * Maps an Outlook sticky note between this object's fields and a MAPI message. FromIMessage reads
 * the shared base data, then the subject, colour, position and size, each guarded so that an
 * unreadable property leaves its field unchanged. ToIMessage writes the base data, then a fixed
 * message class and menu flags, then each note property, deleting it first so nothing stale
 * survives.
 */
using System;
using System.Drawing;
using MAPI33.Internals;
using MAPI33.MapiTypes;
using MAPI33.IID;

namespace MAPI33.Helpers.Outlook
{
	/// <summary>Summary description for OutlookStickyNote.</summary>
	[Serializable()]
	public sealed partial class OutlookStickyNote : OutlookCommon
	{
		#region enums
		/// <summary>
		/// The colour is stored as its integer value, and ToIMessage also writes it as an icon
		/// index of 768 plus that value. For example, Yellow (3) gives 771.
		/// </summary>
		public enum StickyNoteColors
		{
			Blue = 0,
			Green = 1,
			Pink = 2,
			Yellow = 3,
			White = 4
		};
		#endregion

		#region internal methods
		/// <summary>
		/// The colour integer is cast into the enum without a range check, so an unlisted number is
		/// kept as is.
		/// </summary>
		internal override void FromIMessage(IMessage message)
		{
			MAPI33.MapiTypes.Value val = null;

			base.FromIMessage(message);

			val = null;
			if (Property.Get(message, Tags.ptagSubject, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Subject = val.ToString();

			val = null;
			if (Property.Get(message, NamedProps.Outlook.StickyNote.Color, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Color = (StickyNoteColors)((MapiInt32)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.StickyNote.Top, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Top = ((MapiInt32)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.StickyNote.Left, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Left = ((MapiInt32)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.StickyNote.Height, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Height = ((MapiInt32)val).Value;

			val = null;
			if (Property.Get(message, NamedProps.Outlook.StickyNote.Width, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				this.Width = ((MapiInt32)val).Value;
		}

		/// <summary>
		/// Set failures are caught and ignored per property, so a failure on one property does not
		/// stop the rest from being written.
		/// </summary>
		internal override void ToIMessage(IMessage message)
		{
			base.ToIMessage(message);

			Property.Delete(message, Tags.PR_MESSAGE_CLASS_A);
			if (WellKnownValues.PR_MESSAGE_CLASS.IPMStickyNote != null)
			{
				try
				{
					Property.Set(message, MapiTypes.Value.Create(Tags.PR_MESSAGE_CLASS_A, WellKnownValues.PR_MESSAGE_CLASS.IPMStickyNote));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.Common.MenuFlags);
			if (((int)272) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Common.MenuFlags, MapiTypes.Value.Create(NamedProps.Outlook.Common.MenuFlags, 272));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, Tags.ptagSubject);
			// Subject falls back to Notes when Subject is null. If both are null, the subject
			// stays deleted.
			if (((this.Subject == null) ? this.Notes : this.Subject) != null)
			{
				try
				{
					Property.Set(message, MapiTypes.Value.Create(Tags.ptagSubject, (this.Subject == null) ? this.Notes : this.Subject));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.StickyNote.Color);
			if (((StickyNoteColors)Color) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.StickyNote.Color, MapiTypes.Value.Create(NamedProps.Outlook.StickyNote.Color, (int)this.Color));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, Tags.ptagIconIndex);
			// The icon index is derived from Color rather than stored separately: Green (1) gives
			// 769 and White (4) gives 772. FromIMessage never reads it back and takes the colour
			// from the colour property instead.
			if ((((int)Color) + 768) != null)
			{
				try
				{
					Property.Set(message, MapiTypes.Value.Create(Tags.ptagIconIndex, (int)Color + 768));
				}
				catch (System.Exception)
				{
				}
			}

			// Top, Left, Height and Width are written as integers on every save.
			Property.Delete(message, NamedProps.Outlook.StickyNote.Top);
			if (((int)Top) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.StickyNote.Top, MapiTypes.Value.Create(NamedProps.Outlook.StickyNote.Top, (int)this.Top));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.StickyNote.Left);
			if (((int)Left) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.StickyNote.Left, MapiTypes.Value.Create(NamedProps.Outlook.StickyNote.Left, (int)this.Left));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.StickyNote.Height);
			if (((int)Height) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.StickyNote.Height, MapiTypes.Value.Create(NamedProps.Outlook.StickyNote.Height, (int)this.Height));
				}
				catch (System.Exception)
				{
				}
			}

			Property.Delete(message, NamedProps.Outlook.StickyNote.Width);
			if (((int)Width) != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.StickyNote.Width, MapiTypes.Value.Create(NamedProps.Outlook.StickyNote.Width, (int)this.Width));
				}
				catch (System.Exception)
				{
				}
			}
		}
		#endregion
	}
}
