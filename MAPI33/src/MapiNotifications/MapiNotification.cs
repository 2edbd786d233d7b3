/*
 * Converts a native MAPI notification record, read through a pointer, into managed objects. The
 * NOTIFICATION base copies the event type, and each constructor first passes the pointer to its
 * base constructor and then copies the fields of its own part of the record's info field. Entry
 * IDs and property values go through EDKAPI.ToEntryId and EDKAPI.ToValue, and strings through
 * Marshal. Every constructor is internal and unsafe, so only this assembly builds these objects
 * from a native pointer.
 */
using __MAPI33__INTERNALS__;
using System;
using System.Runtime.InteropServices;

namespace MAPI33.MapiNotifications
{
	/// <summary>
	/// NOTIFICATION
	/// </summary>
	[Serializable]
	public partial class NOTIFICATION
	{
		public IMAPIAdviseSink.EventTypes EventType;
		/// <summary>
		/// Base constructors run before the subclass body, so EventType is already set when a
		/// direct subclass reads its own fields.
		/// </summary>
		internal unsafe NOTIFICATION(_NOTIFICATION* lpNotification)
		{
			this.EventType = (IMAPIAdviseSink.EventTypes)lpNotification->ulEventType;
		}
	}

	/// <summary>
	/// NewMail structure
	/// </summary>
	[Serializable]
	public class NewMail: NOTIFICATION
	{
		public ENTRYID EntryID;
		public ENTRYID ParentID;
		public string MessageClass;
		public WellKnownValues.PR_MESSAGE_FLAGS MessageFlags;
		internal unsafe NewMail(_NOTIFICATION* lpNotification):base(lpNotification)
		{ 
			EntryID = null;
			// A zero byte count leaves EntryID null without reading the pointer; ParentID below
			// follows the same rule.
			if ( lpNotification->info.newMail.cbEntryID != 0 )
				EntryID = EDKAPI.ToEntryId(lpNotification->info.newMail.lpEntryID, lpNotification->info.newMail.cbEntryID);
				
			ParentID = null;
			if ( lpNotification->info.newMail.cbParentID != 0 )
				ParentID = EDKAPI.ToEntryId(lpNotification->info.newMail.lpParentID, lpNotification->info.newMail.cbParentID);
							
			// A null pointer gives a null MessageClass. Otherwise the high bit 0x80000000 of the
			// flags chooses the decoding: clear means the class name is read as an ANSI string,
			// set means it is read as UTF-16.
			if ( lpNotification->info.newMail.lpszMessageClass == null )
				MessageClass = null;
			else
				if ( (lpNotification->info.newMail.ulFlags & 0x80000000) == 0 )
					MessageClass = Marshal.PtrToStringAnsi((IntPtr)lpNotification->info.newMail.lpszMessageClass);
				else
					MessageClass = Marshal.PtrToStringUni((IntPtr)lpNotification->info.newMail.lpszMessageClass);

			this.MessageFlags = (WellKnownValues.PR_MESSAGE_FLAGS)lpNotification->info.newMail.ulMessageFlags;
		}
	}

	/// <summary>
	/// ObjectCreated structure
	/// </summary>
	[Serializable]
	public class ObjectCreated: Object
	{
		/// <summary>
		/// This and the following Object subclasses add no fields; construction only passes the
		/// pointer on to Object.
		/// </summary>
		internal unsafe ObjectCreated(_NOTIFICATION* lpNotification):base(lpNotification)
		{}
	} 
	
	/// <summary>
	/// ObjectDeleted structure
	/// </summary>
	[Serializable]
	public class ObjectDeleted: Object
	{
		internal unsafe ObjectDeleted(_NOTIFICATION* lpNotification):base(lpNotification)
		{}
	}
	
	/// <summary>
	/// ObjectModified structure
	/// </summary>
	[Serializable]
	public class ObjectModified: Object
	{
		internal unsafe ObjectModified(_NOTIFICATION* lpNotification):base(lpNotification)
		{}
	} 

	/// <summary>
	/// ObjectMoved structure
	/// </summary>
	[Serializable]
	public class ObjectMoved: Object
	{
		internal unsafe ObjectMoved(_NOTIFICATION* lpNotification):base(lpNotification)
		{}
	} 

	/// <summary>
	/// ObjectCopied structure
	/// </summary>
	[Serializable]
	public class ObjectCopied:Object
	{
		internal unsafe ObjectCopied(_NOTIFICATION* lpNotification):base(lpNotification)
		{}
	} 
	
	/// <summary>
	/// SearchComplete structure
	/// </summary>
	[Serializable]
	public class SearchComplete: Object
	{
		internal unsafe SearchComplete(_NOTIFICATION* lpNotification):base(lpNotification)
		{}
	} 

	/// <summary>
	/// TableModified structure
	/// </summary>
	[Serializable]
	public partial class TableModified:NOTIFICATION
	{
		
		/// <summary>
		/// TableEvent
		/// </summary> 
		public new enum EventType: uint
		{
			/// <summary>
			/// The enum is declared new because it hides the inherited EventType member's name
			/// inside this class. Changed and TableChanged share the value 1, so a TableEvent of 1
			/// matches both names.
			/// </summary>
			Error = 2,
			Reload = 9,
			SetColDone = 8,
			RestrictDone = 7,
			SortDone = 6,
			RowModified = 5,
			RowDeleted = 4,
			RowAdded = 3,
			Changed = 1,
			TableChanged = 1
		}
		
		// Variables
		// ----------
		
		public TableModified.EventType TableEvent;
		public Error	Result;
		public MapiTypes.Value Index;
		public MapiTypes.Value Prior;
		public MapiTypes.Value[] Row;
		
		// Constructors
		// -------------
		
		internal unsafe TableModified (_NOTIFICATION* lpNotification):base(lpNotification)
		{
			// Index and Prior are converted from property values embedded in the record, while Row
			// is rebuilt from cValues entries at lpProps; with cValues of 0, Row is an empty
			// array, never null, and lpProps is not read.
			TableEvent = (TableModified.EventType)lpNotification->info.tab.ulTableEvent;
			Result = (Error)lpNotification->info.tab.hResult;
			Index = EDKAPI.ToValue(&(lpNotification->info.tab.propIndex));
			Prior = EDKAPI.ToValue(&(lpNotification->info.tab.propPrior));
			Row = new MapiTypes.Value[lpNotification->info.tab.row.cValues];
			if ( Row == null ) throw new OutOfMemoryException();

			for ( uint i = 0 ; i < lpNotification->info.tab.row.cValues ;i++)
				Row[i] = EDKAPI.ToValue(&(lpNotification->info.tab.row.lpProps[i]));
		}
	}

	/// <summary>
	/// StatusObjectModified structure
	/// </summary>
	[Serializable]

	public class StatusObjectModified: NOTIFICATION
	{
		public ENTRYID EntryID;
		public MapiTypes.Value[] Values;
		internal unsafe StatusObjectModified( _NOTIFICATION* lpNotification):base(lpNotification)
		{
			this.EntryID = null;

			// As with NewMail, a zero entry-ID size leaves EntryID null.
			if (lpNotification->info.statObj.cbEntryID != 0)
				this.EntryID = EDKAPI.ToEntryId(lpNotification->info.statObj.lpEntryID, lpNotification->info.statObj.cbEntryID);

			this.Values = null;
			// Values stays null when the native array pointer is null, even if cValues is nonzero;
			// a non-null pointer with cValues of 0 gives an empty array.
			if ( lpNotification->info.statObj.lpPropVals != null )
			{
				this.Values = new MapiTypes.Value[lpNotification->info.statObj.cValues];

				if ( this.Values == null ) throw new OutOfMemoryException();

				for ( uint i = 0 ; i < lpNotification->info.statObj.cValues ;i++)
					this.Values[i] = EDKAPI.ToValue(&(lpNotification->info.statObj.lpPropVals[i]));

			}
		}

	}

	/// <summary>
	/// ReservedForMapi structure
	/// </summary>
	[Serializable]

	public class ReservedForMapi : NOTIFICATION
	{
		internal unsafe ReservedForMapi(_NOTIFICATION* lpNotification):base(lpNotification)
		{}
	}

}
