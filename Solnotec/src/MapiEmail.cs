/*
 * Represents one e-mail row backed by a MAPI message. Populate and PopulateFromProps fill the
 * row's fields from a contents-table row or from the message's own properties; both inputs are
 * laid out in getContTableTags order and read through TagNdx positions. Later operations reopen
 * the message from the stored entry id through the session reached via App.SyncController. They
 * can then mark it read, move or delete it in the shared folder, collect recipient SMTP addresses,
 * read the plain-text body, or pass the entry id to Outlook. Open, Delete, MoveToFolder,
 * GetRecipientList and GetPlainTextBody trace their exceptions and do not rethrow them, while
 * SetRead and GetMapiMessage let exceptions through.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Text;
using MAPI33;
using System.Windows.Forms;

namespace Solnotec
{
    /// <summary>
    /// Row type of the e-mail table; the fields it sets come from the Email base, and only the
    /// parsed entry id is held here.
    /// </summary>
    internal class MapiEmail : Email, IEmailDataRow
    {
        /// <summary>
        /// Cached ENTRYID built on demand by EID from EntryId; Populate clears it so a new EntryId
        /// is never paired with the old parsed value.
        /// </summary>
        private ENTRYID eid;
        /// <summary>
        /// Columns requested from the contents table, and also the property list that
        /// PopulateFromProps expects. Each tag's position is its TagNdx value, so Populate reads
        /// row[(int)TagNdx.Subject] from the tenth column. The _W tags ask for Unicode strings,
        /// which Text accepts alongside 8-bit ones.
        /// </summary>
        internal static readonly Tags[] getContTableTags =
        {
            Tags.ptaginstKeyBin,
            Tags.ptagLongtermEntryIdFromTable,
            Tags.ptagEntryIdBinary,
            (Tags)0x0C1A001F,   // PR_SENDER_NAME_W
            (Tags)0x0C1F001F,   // PR_SENDER_EMAIL_ADDRESS_W
            Tags.ptagSenderAddressType,
            (Tags)0x0064001F,   // PR_SENT_REPRESENTING_ADDRTYPE_W
            (Tags)0x0065001F,   // PR_SENT_REPRESENTING_EMAIL_ADDRESS_W
            (Tags)0x0042001F,   // PR_SENT_REPRESENTING_NAME_W
            (Tags)0x0037001F,   // PR_SUBJECT_W
            (Tags)0x00480040,   // PR_PROVIDER_SUBMIT_TIME
            Tags.ptagMessageDeliveryTimeSystime,
            (Tags)0x0E04001F,   // PR_DISPLAY_TO_W
            Tags.ptagImportanceLong,
            Tags.ptagHasAttachmentsBoolean,
            Tags.ptagMessageFlagsLong,
            Tags.ptagFlagIconLong,
            Tags.ptagFlagStatusLong,
            (Tags)0x39FE001F,   // PR_SMTP_ADDRESS_W
            (Tags)0x1035001F,   // PR_INTERNET_MESSAGE_ID_W
            (Tags)0x0070001F    // PR_CONVERSATION_TOPIC_W
        };
        private const string mapiMessageClass = "IPM.Note";
        /// <summary>
        /// Column positions in getContTableTags. Inserting or reordering a tag in one of the two
        /// without the other makes Populate read the wrong columns.
        /// </summary>
        internal enum TagNdx
        {
            InstanceKey,
            LongTermEntryId,
            EntryId,
            SenderName,
            SenderEmailAddress,
            SenderAddressType,
            SentRepresentingAddressType,
            SentRepresentingEmailAddress,
            SentRepresentingName,
            Subject,
            SubmitTime,
            DeliveryTime,
            DisplayTo,
            Importance,
            HasAttachments,
            MessageFlags,
            FlagIcon,
            FlagStatus,
            SmtpAddress
        };

        /// <summary>
        /// To, CC and BCC are compared directly with the PR_RECIPIENT_TYPE column in
        /// GetRecipientList, where All means no filtering by type.
        /// </summary>
        public enum MAPIRecipientType
        {
            From = 0,
            To = 1,
            CC = 2,
            BCC = 3,
            All = 4
        }

        internal MapiEmail(DataRowBuilder rb) : base(rb) { }

        /// <summary>
        /// Each access casts the controller's current session; if it holds another session type,
        /// the cast throws InvalidCastException.
        /// </summary>
        internal MapiSession Session { get { return (MapiSession)App.SyncController.Session; } }
        internal IMAPISession IMapiSession { get { return Session.IMapiSession; } }
        /// <summary>
        /// MapiStore and MapiFolder come from the shared MapiEmails collection, so every row moves
        /// and deletes messages relative to that one folder.
        /// </summary>
        internal MapiEmails Emails { get { return (MapiEmails)App.SyncController.Emails; } }
        internal IMsgStore MapiStore { get { return Emails.MapiStore; } }
        internal IMAPIFolder MapiFolder { get { return Emails.MapiFolder; } }
        /// <summary>
        /// Setting Read writes the read flag to the store through SetRead and leaves base.Read
        /// unchanged. Populate assigns base.Read directly, so filling a row never reopens the
        /// message.
        /// </summary>
        public override bool Read
        {
            get { return base.Read; }
            set { SetRead( value ); }
        }
        /// <summary>
        /// Built on first use from a non-empty EntryId and then cached; it stays null while EntryId
        /// is null or empty.
        /// </summary>
        internal ENTRYID EID 
        {
            get 
            {
                if (eid == null && (EntryId != null && EntryId.Length > 0))
                    eid = ENTRYID.Create(EntryId);
                return eid;
            }
        }

		public override int Id
		{
			get
			{
                return base.Id;
			}
		}

        /// <summary>
        /// Fills the row from a contents-table row in getContTableTags order; false when the row
        /// has no entry id. The long-term entry id is kept when the table gives one.
        /// </summary>
        internal bool Populate(MapiTypes.Value[] row)
        {
            // When neither id column is binary, the method returns before mapiNotification or any
            // field is touched.
            MapiTypes.Value id = row[(int)TagNdx.LongTermEntryId] is MapiTypes.MapiBinary ? row[(int)TagNdx.LongTermEntryId] : row[(int)TagNdx.EntryId];
            if (!(id is MapiTypes.MapiBinary))
                return false;
            // mapiNotification stays raised while the fields are assigned and is reset in finally,
            // even if an assignment throws.
            mapiNotification = true;
            try
            {
                // Cleared so that EID rebuilds from the new EntryId.
                eid = null;
                EntryId = ((MapiTypes.MapiBinary)id).Value;
                // Without an instance key, the entry id doubles as one.
                InstanceKey = row[(int)TagNdx.InstanceKey] is MapiTypes.MapiBinary key ? key.Value : EntryId;
                // Sender type and address fall back to the sent-representing columns, then to an
                // empty string.
                string type = Text(row[(int)TagNdx.SenderAddressType]) ?? Text(row[(int)TagNdx.SentRepresentingAddressType]) ?? string.Empty;
                string address = Text(row[(int)TagNdx.SenderEmailAddress]) ?? Text(row[(int)TagNdx.SentRepresentingEmailAddress]) ?? string.Empty;
                string smtp = Text(row[(int)TagNdx.SmtpAddress]);
                // An Exchange sender is shown by the SMTP address when the store gives one.
                if (String.Compare(type, "EX", true) == 0 && !String.IsNullOrEmpty(smtp)) { type = "SMTP"; address = smtp; }
                SenderEmailType = type;
                SenderEmailAddress = address;
                // The display name falls back to the chosen address, so a sender with no name in
                // either column shows the address.
                SenderName = Text(row[(int)TagNdx.SenderName]) ?? Text(row[(int)TagNdx.SentRepresentingName]) ?? address;
                Subject = Text(row[(int)TagNdx.Subject]) ?? string.Empty;
                RecipientsNames = Text(row[(int)TagNdx.DisplayTo]) ?? string.Empty;
                // Times are stored as local time. A missing submit time becomes DateTime.MinValue,
                // and a missing delivery time reuses the sent time.
                SentTime = row[(int)TagNdx.SubmitTime] is MapiTypes.MapiSysTime sent ? sent.Value.ToLocalTime() : DateTime.MinValue;
                ReceivedTime = row[(int)TagNdx.DeliveryTime] is MapiTypes.MapiSysTime received ? received.Value.ToLocalTime() : SentTime;
                // Importance, flag status and flag icon are cast from the stored integers as they
                // are, with no range check; missing values give Normal or None.
                Importance = row[(int)TagNdx.Importance] is MapiTypes.MapiInt32 importance ? (SyncImportance)importance.Value : SyncImportance.Normal;
                HasAttachments = row[(int)TagNdx.HasAttachments] is MapiTypes.MapiBoolean attach && attach.Value;
                // Only the lowest bit of the message flags decides Read; a missing flags value
                // reads as unread.
                base.Read = row[(int)TagNdx.MessageFlags] is MapiTypes.MapiInt32 flags && (flags.Value & 1) != 0;
                FollowupFlag = row[(int)TagNdx.FlagStatus] is MapiTypes.MapiInt32 status ? (FollowupFlag)status.Value : FollowupFlag.None;
                FlagColor = row[(int)TagNdx.FlagIcon] is MapiTypes.MapiInt32 icon ? (FollowupFlagColor)icon.Value : FollowupFlagColor.None;
            }
            finally
            {
                mapiNotification = false;
            }
            return true;
        }

        /// <summary>
        /// Fills the row from the message's own properties in getContTableTags order; a message
        /// has no table columns (instance key, long-term entry id), so the entry id stands in.
        /// </summary>
        internal bool PopulateFromProps(MapiTypes.Value[] props)
        {
            // Rejected in the same way as Populate when there is no binary entry id.
            if (!(props[(int)TagNdx.EntryId] is MapiTypes.MapiBinary))
                return false;
            // Cloned so that the caller's array keeps its values when the slots below are
            // overwritten.
            props = (MapiTypes.Value[])props.Clone();
            // Example: props holding entry id E and no instance key reach Populate with E in all
            // three id slots, giving EntryId E and InstanceKey E.
            props[(int)TagNdx.LongTermEntryId] = props[(int)TagNdx.EntryId];
            if (!(props[(int)TagNdx.InstanceKey] is MapiTypes.MapiBinary))
                props[(int)TagNdx.InstanceKey] = props[(int)TagNdx.EntryId];
            return Populate(props);
        }

        /// <summary>
        /// Returns the text of a Unicode or 8-bit string value and null for anything else, which
        /// lets Populate chain fallbacks with ??.
        /// </summary>
        private static string Text(MapiTypes.Value v)
        {
            return v is MapiTypes.MapiUnicode ? ((MapiTypes.MapiUnicode)v).Value : v is MapiTypes.MapiString ? ((MapiTypes.MapiString)v).Value : null;
        }

		/// <summary>
		/// Both short overloads move the message to Deleted Items instead of removing it.
		/// </summary>
		internal void Delete() { Delete(App.MainForm, true); }
        internal void Delete(IWin32Window wnd){ Delete( wnd, true); }
        #region Implement abstract methods
        /// <summary>
        /// Opens the message by its entry id through the session. It asks first for IMessageRaw and
        /// retries with IMessage on any error. Each call opens the message anew, and callers
        /// dispose the result.
        /// </summary>
        internal IMessage GetMapiMessage()
        {
            MAPI.TYPE entryIdType;
            IUnknown unknown = null;

            // Builds a fresh ENTRYID from EntryId instead of using the cached EID.
            ENTRYID ei = ENTRYID.Create(this.EntryId);
            System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenEntry(eid, IMessageRaw.IID, IMAPISession.FLAGS.BestAccess, out type, out unknown)", "MAPI TRACE");
            Error err = IMapiSession.OpenEntry(ei, IMessageRaw.IID, IMAPISession.FLAGS.BestAccess, out entryIdType, out unknown);
            System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "returned: " + err, "MAPI TRACE");
            if (err != Error.OK)
            {
                System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenEntry(eid, IMessage.IID, IMAPISession.FLAGS.BestAccess, out type, out unknown)", "MAPI TRACE");
                MapiException.Call(IMapiSession.OpenEntry(ei, IMessage.IID, IMAPISession.FLAGS.BestAccess, out entryIdType, out unknown), IMapiSession);
            }
            using (unknown)
                return (IMessage) unknown;
        }

        public override SupportedFeatures SupportedFeatures
        {
            // Every MAPI row returns the one static value held by MapiEmails.
            get { return MapiEmails.supportedFeatures; }
        }

        /// <summary>
        /// Writes the read state to the stored message: Default marks it read and ClearReadFlag
        /// marks it unread. A null message returns without doing anything, and base.Read is not
        /// updated here.
        /// </summary>
        public override void SetRead(bool readValue) 
        {
            IMessage message = GetMapiMessage();
            if (message == null)
                return;

            using (message)
            {
                System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: message.SetReadFlag(readValue ? IMessage.FLAGS.Default : IMessage.FLAGS.ClearReadFlag)", "MAPI TRACE");
                MapiException.Call(message.SetReadFlag(readValue ? IMessage.FLAGS.Default : IMessage.FLAGS.ClearReadFlag), message);
            }
        }
        /// <summary>
        /// wnd is not used; any failure, including one while opening the message, is traced and
        /// dropped.
        /// </summary>
        public override void Open(IWin32Window wnd)
        {
            try
            {
                OpenMessage();
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(App.TraceSwitch.TraceInfo, String.Format("Error opening an e-mail: {0}\n{1}", e.Message, e.StackTrace), "TRACE");
            }
        }
        private delegate bool OpenMessageDlgt(IMessage msg);

        private static readonly Tags[] openMailTags =
        {
            Tags.ptagMessageFlagsLong,
            Tags.ptagAccess,
            Tags.ptagMessageClassString8
        };

        private static readonly Tags[] getRecipientListTags =
        {
            (Tags)0x0C150003,   // PR_RECIPIENT_TYPE
            (Tags)0x3002001E,   // PR_ADDRTYPE
            (Tags)0x3003001E,   // PR_EMAIL_ADDRESS
            (Tags)0x39FE001E    // PR_SMTP_ADDRESS
        };

        /// <summary>
        /// With moveToDeletedFolder, the message goes to the store's Deleted Items folder through
        /// MoveToFolder. Otherwise it is removed from the shared folder by EID, and errors are
        /// traced, not rethrown.
        /// </summary>
        public override void Delete(IWin32Window wnd, bool moveToDeletedFolder)
        {
            try
            {
                if (moveToDeletedFolder)
                    MoveToFolder( null, Helpers.EntryIds.Folders.DeletedItems(MapiStore).ToString());
                else
                {
                    // delete message
                    System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiFolder.DeleteMessages( new ENTRYID[] { EID }, IntPtr.Zero, null, IMAPIFolder.FLAGS.Default)", "MAPI TRACE");
                    MapiException.Call(
                        MapiFolder.DeleteMessages(
                        new ENTRYID[] { EID }, IntPtr.Zero, null, IMAPIFolder.FLAGS.Default),
                        MapiFolder);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error deleting an e-mail message: " + e.Message, "EXCEPTION");
            }
        }
        /// <summary>
        /// The EntryId parameter names the target folder and hides the row's own EntryId property
        /// inside this method; the message moved is identified by EID.
        /// </summary>
        public override void MoveToFolder(IWin32Window wnd, string EntryId)
        {
            IUnknown folder = null;
            MAPI.TYPE type;
            try
            {
                System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiStore.OpenEntry( ENTRYID.Create(EntryId), Guid.Empty, IMsgStore.FLAGS.BestAccess, out type,  out folder)", "MAPI TRACE");
                // Opens the target folder in the same store; it is released when the using block
                // below ends.
                MapiException.Call(
                MapiStore.OpenEntry(
                ENTRYID.Create(EntryId),
                Guid.Empty,
                IMsgStore.FLAGS.BestAccess,
                out type,
                out folder), MapiStore);

                using (folder)
                {
                    System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: MapiFolder.CopyMessages( new ENTRYID[] { EID }, Guid.Empty, folder, IntPtr.Zero, null, IMAPIFolder.FLAGS.MessageMove)", "MAPI TRACE");
                    // MessageMove turns the copy into a move out of the shared folder.
                    MapiException.Call(
                        MapiFolder.CopyMessages(
                        new ENTRYID[] { EID },
                        Guid.Empty,
                        (IMAPIFolder)folder,
                        IntPtr.Zero,
                        null,
                        IMAPIFolder.FLAGS.MessageMove), MapiFolder);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error deleting an e-mail message: " + e.Message, "EXCEPTION");
            }
        }
        /// <summary>
        /// Returns the SMTP addresses of the recipients of the given type, or of all recipients for
        /// any other type. The user's own address is left out unless includeMyself, duplicates are
        /// kept, and null is returned both when nothing matches and on error.
        /// </summary>
        public override string[] GetRecipientList(RecipientType recipientType, bool includeMyself)
        {
            IUnknown unknown;
            MAPI.TYPE msgType;
            IMAPITable tableInterface = null;
            ArrayList list = new ArrayList();
            try
            {
                System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenEntry(EID, IMessageRaw.IID, IMAPISession.FLAGS.BestAccess, out type, out unknown)", "MAPI TRACE");
                // Same open-with-fallback sequence as GetMapiMessage, but keyed by the cached EID.
                Error err = IMapiSession.OpenEntry(this.EID, IMessageRaw.IID, IMAPISession.FLAGS.BestAccess, out msgType, out unknown);
                System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "returned: " + err, "MAPI TRACE");
                if (err != Error.OK)
                {
                    System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: IMapiSession.OpenEntry(EID, IMessage.IID, IMAPISession.FLAGS.BestAccess, out type, out unknown)", "MAPI TRACE");
                    MapiException.Call(IMapiSession.OpenEntry(this.EID, IMessage.IID, IMAPISession.FLAGS.BestAccess, out msgType, out unknown), IMapiSession);
                }
                using (IMessage msg = (IMessage)unknown)
                {
                    // Only msg is used after the cast, so the IUnknown wrapper is released and
                    // cleared at once.
                    unknown.Dispose();
                    unknown = null;
                    System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: message.GetRecipientTable( IMessage.FLAGS.Unicode, out table )", "MAPI TRACE");
                    // The Unicode table is tried first; only NO_SUPPORT leads to a retry with
                    // default flags, and any other failure goes straight to MapiException.Call.
                    Error err2 = msg.GetRecipientTable(IMessage.FLAGS.Unicode, out tableInterface);
                    if (err2 != Error.OK)
                    {
                        Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "Error calling MapiFolder.GetRecipientTable: " + err2, "RETRY");
                        if (err2 == Error.NO_SUPPORT)
                        {
                            System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "returned: " + err2, "MAPI TRACE");
                            System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: message.GetRecipientTable( IMessage.FLAGS.Default, out table )", "MAPI TRACE");
                            err2 = msg.GetRecipientTable(IMessage.FLAGS.Default, out tableInterface);
                        }
                        MapiException.Call(err2, msg);
                    }
                    using (IMAPITable table = tableInterface)
                    {
                        MAPIRecipientType mapiRecipientType;
                        System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "calling: ", "MAPI TRACE");
                        // This column order fixes the indexes below: 0 recipient type, 1 address
                        // type, 2 address, 3 SMTP address.
                        MapiException.Call(table.SetColumns(getRecipientListTags, MAPITable.FLAGS.Default), table);
                        // Starts as All, so recipient types other than To, CC and BCC collect
                        // every recipient.
                        mapiRecipientType = MAPIRecipientType.All;
                        switch (recipientType)
                        {
                            case RecipientType.To: mapiRecipientType = MAPIRecipientType.To; break;
                            case RecipientType.CC: mapiRecipientType = MAPIRecipientType.CC; break;
                            case RecipientType.BCC: mapiRecipientType = MAPIRecipientType.BCC; break;
                        }
                        MapiTypes.Value[,] rows;
                        System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceInfo, "Series of MAPI calls:\n\ttable.QueryRows(8, 0, out rows);", "MAPI TRACE");
                        // Reads pages of up to 8 rows until QueryRows hands back a null or empty
                        // page.
                        do
                        {
                            rows = null;
                            System.Diagnostics.Trace.WriteLineIf(App.MapiTrace.TraceVerbose, "calling: table.QueryRows(8, 0, out rows)", "MAPI TRACE");
                            if (MapiException.Call(table.QueryRows(8, 0, out rows), table) && rows !=null && rows.Length>0) // query a maximum of 8 rows
                            {
                                // rows.Length counts every cell of the 2-D array, so dividing by
                                // the 4 columns gives the rows in the page: 32 cells make 8 rows.
                                for (int i = 0; i < rows.Length / getRecipientListTags.Length; i++)
                                {
                                    // Rows without an integer recipient type are skipped.
                                    if (rows[i,0] is MapiTypes.MapiInt32)
                                    {
                                        MAPIRecipientType recipType = (MAPIRecipientType)((MapiTypes.MapiInt32)rows[i,0]).Value;
                                        if (mapiRecipientType == MAPIRecipientType.All || mapiRecipientType == recipType)
                                        {
                                            if (rows[i,1] is MapiTypes.MapiString)
                                            {
                                                string type = ((MapiTypes.MapiString)rows[i,1]).Value;
                                                // Only the SMTP and EX address types are handled;
                                                // rows of any other type add nothing.
                                                if (String.Compare("SMTP", type, true) == 0)
                                                {
                                                    if (rows[i,2] is MapiTypes.MapiString)
                                                    {
                                                        string addr = ((MapiTypes.MapiString)rows[i,2]).Value;
                                                        if (addr.Length > 0 && 
                                                            (String.Compare(addr, App.Identity.Email, true) != 0 || includeMyself))
                                                        {// exclude empty strings and user's own e-mail address
                                                            list.Add(addr);
                                                        }
                                                    }
                                                }
                                                else if (String.Compare("EX", type, true) == 0)
                                                {// Exchange address: translate it into SMTP addresses
                                                    if (rows[i,2] is MapiTypes.MapiString)
                                                    {
                                                       // Set once any translated address is added. It stays
                                                       // false when the address is empty, when translation
                                                       // yields nothing, or when every result was filtered
                                                       // out as the user's own; in each of these cases the
                                                       // SMTP column is tried next.
                                                       bool smtpMatchFound = false; 
                                                       string ExEmailAddr = ((MapiTypes.MapiString)rows[i,2]).Value;
                                                       if (ExEmailAddr.Length > 0)
                                                       {
                                                          string[] smtpAddrs = Util.ExchangeToSMTPAddress(ExEmailAddr);

                                                          if (smtpAddrs.Length > 0)
                                                          {
                                                              foreach (string smtpAddr in smtpAddrs)
                                                              {
                                                                  if ((String.Compare(smtpAddr, App.Identity.Email, true) != 0 || includeMyself) )
                                                                  {
                                                                      list.Add(smtpAddr);
                                                                      smtpMatchFound = true;
                                                                  }
                                                              }
                                                          }
                                                          
                                                       }
                                                        // no SMTP address found for the Exchange address,
                                                        // so fall back to the recipient's SMTP address property
                                                       if (smtpMatchFound == false && rows[i, 3] is MapiTypes.MapiString)
                                                       {
                                                           string smtpAddr = ((MapiTypes.MapiString)rows[i,3]).Value;
                                                           if (smtpAddr.Length > 0 )
                                                           {
                                                               if (String.Compare(smtpAddr, App.Identity.Email, true) != 0 || includeMyself)
                                                               {
                                                                   list.Add(smtpAddr);
                                                               }
                                                           }
                                                       }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        while(rows != null && rows.Length > 0);
                        // An empty list falls through to return null instead of an empty array.
                        if (list.Count > 0)
                        {
                            return (string[])list.ToArray(typeof(string));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error retrieving e-mail recipients: " + Util.GetAllExceptionMessages(e), "EXCEPTION");
            }
            return null;
        }

        /// <summary>
        /// First tries the body as a property and truncates it to maxLength. Otherwise it streams
        /// the body, Unicode if possible or else the 8-bit one decoded with the message's code
        /// page. It returns null on failure or an empty body.
        /// </summary>
        public override string GetPlainTextBody(int maxLength)
        {

            MapiTypes.Value[] thevalues;
            IUnknown msgUnknown;
            IMessage msg;
            STATSTG stats;
            int format;
            bool isUnicode = true;
            MAPI33.Error hr;
            const int PR_CODE_PAGE_ID = 0x66C30003;
            const int bufferSize = 4096;

            System.Collections.ArrayList sections = new ArrayList();

            try
            {
                // Open the message object
                msg = this.GetMapiMessage();

                if (msg == null)
                    return null;
                using (msg)
                {

                    Tags[] textTags = { Tags.ptagBody, (MAPI33.Tags)PR_CODE_PAGE_ID };
                    // ERRORS_RETURNED means some of the two values failed while others came back,
                    // so the body can still be present.
                    hr = msg.GetProps(textTags, IMAPIProp.FLAGS.Unicode, out thevalues);
                    if (hr == Error.NO_ERROR || hr == Error.ERRORS_RETURNED)
                    {
                        // Only an 8-bit string body is taken here; any other value for the body
                        // goes on to the stream path.
                        if (thevalues[0] is MapiTypes.MapiString)
                            return Util.TruncateString(((MapiTypes.MapiString)thevalues[0]).Value, maxLength);
                    }
                    // otherwise we need a stream interface to read
                    // the body and the code page to decode it
                    format = (thevalues[1] is MapiTypes.MapiInt32) ? ((MapiTypes.MapiInt32)thevalues[1]).Value : 0;

                    msgUnknown = null;
                    // try to read unicode body first
                    hr = msg.OpenProperty(Tags.ptagBody, MAPI33.IStream.IID, NativeConstants.STGM_READ, 0, out msgUnknown);
                    if (hr != Error.OK)
                    {
                        isUnicode = false;
                        // then try ASCII
                        hr = msg.OpenProperty(Tags.ptagBodyAscii, MAPI33.IStream.IID, NativeConstants.STGM_READ, 0, out msgUnknown);
                        if (hr != Error.OK)
                        {
                            Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error opening e-mail body property: " + hr.ToString(), "TRACE");
                            return null;
                        }
                    }
                    ArrayList strings = new ArrayList();

                    MAPI33.IStream stream = (MAPI33.IStream)msgUnknown;
                    using (stream)
                    {
                        // Only stream is used afterwards, so the IUnknown wrapper is released
                        // right away.
                        msgUnknown.Dispose();
                        msgUnknown = null;
                        hr = stream.Stat(out stats, NativeConstants.STATFLAG_NONAME);
                        if (hr != Error.OK)
                        {
                            Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error getting the status of the e-mail body's stream: " + hr.ToString(), "TRACE");
                            return null;
                        }

                        // An empty body gives null, not an empty string.
                        if (stats.Size == 0)
                            return null;

                        // we limit the amount of data to read at the time to 4K
                        int stringLength = (int)stats.Size / (isUnicode ? sizeof(char) : sizeof(byte));
                        stringLength = Math.Min(Math.Min(stringLength, maxLength), bufferSize);
                        char[] chars = new char[stringLength];
                        byte[] bytes = new byte[chars.Length * (isUnicode ? sizeof(char) : sizeof(byte))];
                        uint read = 0;
                        int bytesAdded = 0;

                        // Unicode streams are decoded as UTF-16. 8-bit streams use ASCII without a
                        // code page and Encoding.GetEncoding otherwise, which throws for an
                        // unknown code page and ends in the catch returning null.
                        Encoding mbcEncoding = (isUnicode ? Encoding.Unicode :
                            (format == 0 ? Encoding.ASCII : Encoding.GetEncoding(format)));

                        // read the message until we reach the end of the stream or the total lenth which we need
                        while (bytesAdded <= maxLength)
                        {
                            if (stream.Read(bytes, (uint)bytes.Length, out read) != Error.OK || read == 0)
                                break;
                            int charsWritten = mbcEncoding.GetChars(bytes, 0, (int)read, chars, 0);
                            strings.Add(new string(chars, 0, charsWritten));
                            bytesAdded += charsWritten;
                            // A read shorter than the buffer is treated as the end of the stream.
                            if (read < bytes.Length)// we read all we could the we are at the end of the steam
                                break;

                        }
                    }
                    // Chunks are joined with no separator.
                    if (strings.Count > 0)
                    {
                        return String.Join("", (string[])strings.ToArray(typeof(string)));
                    }
                    return null;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error opening e-mail message: " + Util.GetAllExceptionMessages(e), "EXCEPTION");
                return null;
            }
        }
        /// <summary>
        /// Opens the message and disposes it once its entry id has been handed to Outlook; a
        /// failure while opening escapes to Open.
        /// </summary>
        private bool OpenMessage()
        {
            using (IMessage msg = GetMapiMessage())
                return OpenMessage(msg);
        }
        /// <summary>
        /// Reads the message's own entry id and passes its string form to
        /// OutlookApplication.OpenOutlookItem. It returns true even when the property is not binary
        /// and nothing is opened, and returns false only after an exception.
        /// </summary>
        private bool OpenMessage(IMessage msg)
        {
            try
            {
                MapiTypes.Value val;

                Helpers.Property.Get(msg, Tags.ptagEntryIdBinary, out val);
                if (val is MapiTypes.MapiBinary)
                    OutlookApplication.OpenOutlookItem(val.ToString());

                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(App.TraceSwitch.TraceError, String.Format("Error opening a message: {0}\n{1}", e.Message, e.StackTrace), "EXCEPTION");
            }
            return false;
        }

        private static readonly Tags[] openEmailTags =
        {
            (Tags)0x0E170003,   // PR_MSG_STATUS
            Tags.ptagMessageFlagsLong,
            Tags.ptagAccess,
            Tags.ptagMessageClassString8
        };
        #endregion
    }
}
