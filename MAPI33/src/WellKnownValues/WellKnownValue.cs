using Microsoft.VisualC;

namespace MAPI33.WellKnownValues
{
    /// <summary>
    /// Identifiers for DLLs that can act as an MAPI service provider.
    /// </summary>
    [MiscellaneousBits(1)]
    public class MUIDS
    {
        /// <summary>
        /// MUID used to refer to the address book provider that is contained in Ab32.Dll.
        /// </summary>
        public static byte[] EmsAb;

        /// <summary>
        /// MUID used to refer to the message store provider that is contained in Store.Dll.
        /// </summary>
        public static byte[] EmsMdb;

        /// <summary>
        /// MO uniquely identifying the provider as the local message store.&#160;
        /// Synonyms are MUIDPersistStore, MUIDPrivate, and MUIDSTLocal.
        /// This MUID is used in the entry identifier of the local message store
        /// to identify that this is a local message store entry (residing only in the .pst).
        /// </summary>
        public static byte[] StoreLocal;

        /// <summary>
        /// MO uniquely identifying the provider as the public folder store.&#160;
        /// Synonym is MUIDPublic.
        /// This MUID is used in the entry identifier of a public folder store
        /// to identify that this is a public folder store entry (residing only in the public folder server).
        /// </summary>
        public static byte[] StorePublic;

        /// <summary>
        /// MO uniquely identifying the provider as the private (or mailbox) folder store.&#160;
        /// Synonym is MUIDXport.
        /// This MUID is used in the entry identifier of a private folder store
        /// to identify that this is a private folder store entry (residing only in a mailbox server).
        /// </summary>
        public static byte[] StorePrivate;

        /// <summary>
        /// MO uniquely identifying the provider as the Microsoft Windows® 95 shipping message store
        /// that supports only one message store and displays in the profile as "Personal Folders."
        /// This provider exists for compatibility with older shipping messaging applications and is
        /// not marked as service provider self-registering.
        /// This MUID is used in the entry identifier of the Microsoft Windows 95 shipping message store
        /// provider to identify that this is a Microsoft Windows 95 shipping message store entry (residing
        /// only in the .pst).
        /// </summary>
        public static byte[] StorePersonal;

        /// <summary>
        /// MO uniquely identifying the provider as the local message store.&#160;
        /// Synonyms are MUIDPersistStore, MUIDPrivate, and MUIDSTLocal.
        /// This MUID is used in the entry identifier of the local message store
        /// to identify that this is a local message store entry (residing only in the .pst).
        /// </summary>
        public static byte[] STLocal;

        /// <summary>
        /// MUID uniquely identifying the provider as the local message store.&#160;
        /// This MUID is used to uniquely identify entries returned from the local message store
        /// provider that have been merged from multiple providers, and also to refer to the
        /// local message store in situations that do not care about which type of message store
        /// user the object resides in.
        /// </summary>
        public static byte[] ST;

        /// <summary>
        /// MO uniquely identifying the provider of the local
        /// message store as the exporter of properties outside
        /// the property set exported by the public folder
        /// store.&#160;
        /// </summary>
        public static byte[] LTNonPrivate;

        /// <summary>
        /// MUID that uniquely identifies the provider of the
        /// folder ID for outgoing messages.&#160;
        /// </summary>
        public static byte[] OOP;

        /// <summary>
        /// MUID that uniquely identifies the provider of the
        /// one-off address book.&#160;
        /// </summary>
        public static byte[] ContAb;

        /// <summary>
        /// The static constructor fills every MUID in this class once, before first use of any
        /// field, and each one is exactly 16 bytes. The fields are public and writable, and every
        /// caller shares the same array instances. A write to any element changes the identifier
        /// for all code in the process, including later byte comparisons.
        /// </summary>
        static MUIDS()
        {
            {
                // Initialize() does nothing for a byte array, so the array stays all zeros until
                // the assignments below fill it.
                byte[] id = new byte[16];
                id.Initialize();
                // The field is set before the bytes are written. This works because the local and
                // the field refer to the same array, so writes through either name fill the one
                // instance.
                EmsAb = id;
                id[0] = (byte)220;
                EmsAb[1] = (byte)167;
                EmsAb[2] = (byte)64;
                EmsAb[3] = (byte)200;
                EmsAb[4] = (byte)192;
                EmsAb[5] = (byte)66;
                EmsAb[6] = (byte)16;
                EmsAb[7] = (byte)26;
                EmsAb[8] = (byte)180;
                EmsAb[9] = (byte)185;
                EmsAb[10] = (byte)8;
                EmsAb[11] = (byte)0;
                EmsAb[12] = (byte)43;
                EmsAb[13] = (byte)47;
                EmsAb[14] = (byte)225;
                EmsAb[15] = (byte)130;
            }
            {
                // Each block allocates its own array, so no two fields share an instance even when
                // their contents match.
                byte[] hr = new byte[16];
                hr.Initialize();
                EmsMdb = hr;
                hr[0] = (byte)56;
                EmsMdb[1] = (byte)161;
                EmsMdb[2] = (byte)187;
                EmsMdb[3] = (byte)16;
                EmsMdb[4] = (byte)5;
                EmsMdb[5] = (byte)229;
                EmsMdb[6] = (byte)16;
                EmsMdb[7] = (byte)26;
                EmsMdb[8] = (byte)161;
                EmsMdb[9] = (byte)187;
                EmsMdb[10] = (byte)8;
                EmsMdb[11] = (byte)0;
                EmsMdb[12] = (byte)43;
                EmsMdb[13] = (byte)42;
                EmsMdb[14] = (byte)86;
                EmsMdb[15] = (byte)194;
            }
            {
                // StoreLocal and STLocal differ only in their first six bytes; bytes 6 to 15 are
                // the same in both.
                byte[] eh = new byte[16];
                eh.Initialize();
                StoreLocal = eh;
                eh[0] = (byte)139;
                StoreLocal[1] = (byte)204;
                StoreLocal[2] = (byte)199;
                StoreLocal[3] = (byte)225;
                StoreLocal[4] = (byte)111;
                StoreLocal[5] = (byte)134;
                StoreLocal[6] = (byte)17;
                StoreLocal[7] = (byte)210;
                StoreLocal[8] = (byte)141;
                StoreLocal[9] = (byte)88;
                StoreLocal[10] = (byte)0;
                StoreLocal[11] = (byte)192;
                StoreLocal[12] = (byte)79;
                StoreLocal[13] = (byte)174;
                StoreLocal[14] = (byte)35;
                StoreLocal[15] = (byte)113;
            }
            {
                // StorePublic, StorePrivate, ST and LTNonPrivate share bytes 4 to 15 and differ
                // only in bytes 0 to 3. A comparison that checks only a suffix cannot tell them
                // apart.
                byte[] @do = new byte[16];
                @do.Initialize();
                StorePublic = @do;
                @do[0] = (byte)28;
                StorePublic[1] = (byte)131;
                StorePublic[2] = (byte)2;
                StorePublic[3] = (byte)16;
                StorePublic[4] = (byte)170;
                StorePublic[5] = (byte)102;
                StorePublic[6] = (byte)17;
                StorePublic[7] = (byte)205;
                StorePublic[8] = (byte)155;
                StorePublic[9] = (byte)200;
                StorePublic[10] = (byte)0;
                StorePublic[11] = (byte)170;
                StorePublic[12] = (byte)0;
                StorePublic[13] = (byte)47;
                StorePublic[14] = (byte)196;
                StorePublic[15] = (byte)90;
            }
            {
                byte[] cb = new byte[16];
                cb.Initialize();
                StorePrivate = cb;
                cb[0] = (byte)27;
                StorePrivate[1] = (byte)85;
                StorePrivate[2] = (byte)250;
                StorePrivate[3] = (byte)32;
                StorePrivate[4] = (byte)170;
                StorePrivate[5] = (byte)102;
                StorePrivate[6] = (byte)17;
                StorePrivate[7] = (byte)205;
                StorePrivate[8] = (byte)155;
                StorePrivate[9] = (byte)200;
                StorePrivate[10] = (byte)0;
                StorePrivate[11] = (byte)170;
                StorePrivate[12] = (byte)0;
                StorePrivate[13] = (byte)47;
                StorePrivate[14] = (byte)196;
                StorePrivate[15] = (byte)90;
            }
            {
                // These 16 bytes match PR_MDB_PROVIDER.PersonalGuid, so a comparison against
                // either field gives the same result.
                byte[] by = new byte[16];
                by.Initialize();
                StorePersonal = by;
                by[0] = (byte)78;
                StorePersonal[1] = (byte)73;
                StorePersonal[2] = (byte)84;
                StorePersonal[3] = (byte)65;
                StorePersonal[4] = (byte)249;
                StorePersonal[5] = (byte)191;
                StorePersonal[6] = (byte)184;
                StorePersonal[7] = (byte)1;
                StorePersonal[8] = (byte)0;
                StorePersonal[9] = (byte)170;
                StorePersonal[10] = (byte)0;
                StorePersonal[11] = (byte)55;
                StorePersonal[12] = (byte)217;
                StorePersonal[13] = (byte)110;
                StorePersonal[14] = (byte)0;
                StorePersonal[15] = (byte)0;
            }
            {
                byte[] @as = new byte[16];
                @as.Initialize();
                STLocal = @as;
                @as[0] = (byte)181;
                STLocal[1] = (byte)143;
                STLocal[2] = (byte)62;
                STLocal[3] = (byte)113;
                STLocal[4] = (byte)111;
                STLocal[5] = (byte)146;
                STLocal[6] = (byte)17;
                STLocal[7] = (byte)210;
                STLocal[8] = (byte)141;
                STLocal[9] = (byte)88;
                STLocal[10] = (byte)0;
                STLocal[11] = (byte)192;
                STLocal[12] = (byte)79;
                STLocal[13] = (byte)174;
                STLocal[14] = (byte)35;
                STLocal[15] = (byte)113;
            }
            {
                byte[] ab = new byte[16];
                ab.Initialize();
                ST = ab;
                ab[0] = (byte)25;
                ST[1] = (byte)130;
                ST[2] = (byte)98;
                ST[3] = (byte)192;
                ST[4] = (byte)170;
                ST[5] = (byte)102;
                ST[6] = (byte)17;
                ST[7] = (byte)205;
                ST[8] = (byte)155;
                ST[9] = (byte)200;
                ST[10] = (byte)0;
                ST[11] = (byte)170;
                ST[12] = (byte)0;
                ST[13] = (byte)47;
                ST[14] = (byte)196;
                ST[15] = (byte)90;
            }
            {
                byte[] r = new byte[16];
                r.Initialize();
                LTNonPrivate = r;
                r[0] = (byte)26;
                LTNonPrivate[1] = (byte)68;
                LTNonPrivate[2] = (byte)115;
                LTNonPrivate[3] = (byte)144;
                LTNonPrivate[4] = (byte)170;
                LTNonPrivate[5] = (byte)102;
                LTNonPrivate[6] = (byte)17;
                LTNonPrivate[7] = (byte)205;
                LTNonPrivate[8] = (byte)155;
                LTNonPrivate[9] = (byte)200;
                LTNonPrivate[10] = (byte)0;
                LTNonPrivate[11] = (byte)170;
                LTNonPrivate[12] = (byte)0;
                LTNonPrivate[13] = (byte)47;
                LTNonPrivate[14] = (byte)196;
                LTNonPrivate[15] = (byte)90;
            }
            {
                byte[] p = new byte[16];
                p.Initialize();
                OOP = p;
                p[0] = (byte)129;
                OOP[1] = (byte)43;
                OOP[2] = (byte)31;
                OOP[3] = (byte)164;
                OOP[4] = (byte)190;
                OOP[5] = (byte)163;
                OOP[6] = (byte)16;
                OOP[7] = (byte)25;
                OOP[8] = (byte)157;
                OOP[9] = (byte)110;
                OOP[10] = (byte)0;
                OOP[11] = (byte)221;
                OOP[12] = (byte)1;
                OOP[13] = (byte)15;
                OOP[14] = (byte)84;
                OOP[15] = (byte)2;
            }
            {
                // These bytes match PR_AB_PROVIDER_ID.ContAb. The two arrays are separate copies,
                // so changing one does not change the other.
                byte[] n = new byte[16];
                n.Initialize();
                ContAb = n;
                n[0] = (byte)254;
                ContAb[1] = (byte)66;
                ContAb[2] = (byte)170;
                ContAb[3] = (byte)10;
                ContAb[4] = (byte)24;
                ContAb[5] = (byte)199;
                ContAb[6] = (byte)26;
                ContAb[7] = (byte)16;
                ContAb[8] = (byte)232;
                ContAb[9] = (byte)133;
                ContAb[10] = (byte)11;
                ContAb[11] = (byte)101;
                ContAb[12] = (byte)28;
                ContAb[13] = (byte)36;
                ContAb[14] = (byte)0;
                ContAb[15] = (byte)0;
            }
        }
    }

    /// <summary>
    /// MUIDs that identify an entry returned at the top level of the address book.
    /// </summary>
    [MiscellaneousBits(1)]
    public class PR_AB_PROVIDER_ID
    {
        /// <summary>
        /// MUID indicating EMS as the address book provider.
        /// </summary>
        public static byte[] EmsAb;

        /// <summary>
        /// MUID indicating the container provider as the address book provider.
        /// </summary>
        public static byte[] ContAb;
        /// <summary>
        /// This class repeats EmsAb and ContAb from MUIDS as separate 16-byte arrays. Changing
        /// either copy here leaves the MUIDS copy as it was.
        /// </summary>
        static PR_AB_PROVIDER_ID()
        {
            {
                // The bytes must stay identical to MUIDS.EmsAb, or a provider ID checked against
                // one field will no longer match the other.
                byte[] p = new byte[16];
                p.Initialize();
                EmsAb = p;
                p[0] = (byte)220;
                EmsAb[1] = (byte)167;
                EmsAb[2] = (byte)64;
                EmsAb[3] = (byte)200;
                EmsAb[4] = (byte)192;
                EmsAb[5] = (byte)66;
                EmsAb[6] = (byte)16;
                EmsAb[7] = (byte)26;
                EmsAb[8] = (byte)180;
                EmsAb[9] = (byte)185;
                EmsAb[10] = (byte)8;
                EmsAb[11] = (byte)0;
                EmsAb[12] = (byte)43;
                EmsAb[13] = (byte)47;
                EmsAb[14] = (byte)225;
                EmsAb[15] = (byte)130;
            }
            {
                // The bytes must stay identical to MUIDS.ContAb.
                byte[] n = new byte[16];
                n.Initialize();
                ContAb = n;
                n[0] = (byte)254;
                ContAb[1] = (byte)66;
                ContAb[2] = (byte)170;
                ContAb[3] = (byte)10;
                ContAb[4] = (byte)24;
                ContAb[5] = (byte)199;
                ContAb[6] = (byte)26;
                ContAb[7] = (byte)16;
                ContAb[8] = (byte)232;
                ContAb[9] = (byte)133;
                ContAb[10] = (byte)11;
                ContAb[11] = (byte)101;
                ContAb[12] = (byte)28;
                ContAb[13] = (byte)36;
                ContAb[14] = (byte)0;
                ContAb[15] = (byte)0;
            }
        }
    }

    /// <summary>
    /// Message type and visible representation for messages or message objects
    /// distinguished by message class.
    /// </summary>
    [MiscellaneousBits(1)]
    public class PR_MESSAGE_CLASS
    {
        /// <summary>
        /// Electronic message or message status object indicating a task was sent and delivered.
        /// </summary>
        public static string IPMTask;

        /// <summary>
        /// Electronic message indicating a request for a task.
        /// </summary>
        public static string IPMTaskRequest;

        /// <summary>
        /// Electronic message indicating acceptance of a task request.
        /// </summary>
        public static string IPMTaskRequestAccept;

        /// <summary>
        /// Electronic message indicating rejection (decline) of a task request.
        /// </summary>
        public static string IPMTaskRequestDecline;

        /// <summary>
        /// Electronic message or message status indicating an electronic mail message was sent and delivered.
        /// </summary>
        public static string IPMNote;

        /// <summary>
        /// Electronic message or message status indicating a message was posted to a public folder and delivered.
        /// </summary>
        public static string IPMPost;

        /// <summary>
        /// Electronic message or message status indicating a contact was sent and delivered.
        /// </summary>
        public static string IPMContact;

        /// <summary>
        /// Electronic message or message status indicating a BCM contact was sent and delivered.
        /// </summary>
        public static string IPMContactBCMContact;

        /// <summary>
        /// Electronic message or message status indicating a BCM account was sent and delivered.
        /// </summary>
        public static string IPMContactBCMAccount;

        /// <summary>
        /// Electornic message or message status indicating a BCM Opportunity was sent and delivered.
        /// </summary>
        public static string IPMTaskBCMOpportunity;

        /// <summary>
        /// Electronic message or message status indicating an activity was sent and delivered.
        /// </summary>
        public static string IPMActivity;

        /// <summary>
        /// Electronic message indicating an activity was sent and delivered.
        /// </summary>
        public static string IPMActivityBCM;

        /// <summary>
        /// Electronic message or message status indicating a phone call was sent and delivered.
        /// </summary>
        public static string IPMActivityBCMPhoneCall;

        /// <summary>
        /// Electronic message or message status indicating a business note was sent and delivered.
        /// </summary>
        public static string IPMActivityBCMBusinessNote;

        /// <summary>
        /// Electronic message or message status indicating a distribution list was sent and delivered.
        /// </summary>
        public static string IPMDistList;

        /// <summary>
        /// Electronic message, message status, Sticky Noteicon, or message icon indicating a sticky note was sent and delivered.
        /// </summary>
        public static string IPMStickyNote;

        /// <summary>
        /// Electronic message or hidden associated message indicating an client rules auto-reply message.
        /// </summary>
        public static string IPMNoteRulesReplyTemplate;

        /// <summary>
        /// Electronic message or hidden associated message indicating an client rules out-of-office message.
        /// </summary>
        public static string IPMNoteRulesOofTemplate;

        /// <summary>
        /// Associated message for deferred actions.
        /// </summary>
        public static string IPCMicrosoftExchange40DeferredAction;

        /// <summary>
        /// Associated message for deferred action errors.
        /// </summary>
        public static string IPCMicrosoftExchange40DeferredError;

        /// <summary>
        /// Hidden associated message indicating a checkerstate message.
        /// </summary>
        public static string IPMCheckers;

        /// <summary>
        /// Message indicating a form submittal was sent and delivered.
        /// </summary>
        public static string IPMForm;

        /// <summary>
        /// Electronic message or message status indicating object embedded in a message was sent and delivered.
        /// </summary>
        public static string IPMDocument;

        /// <summary>
        /// Used to mark certain rule messages as extended rules, which is what Outlook 2002 calls client rules.
        /// </summary>
        public static string IPMExtendedRuleMessage;
    }

    /// <summary>
    /// MUIDs that uniquely identify a profile section.
    /// </summary>
    /// <remarks>
    /// Even though MAPI uses the term profile
    /// sections, notice that these can
    /// be created and used independently.
    /// </remarks>
    [MiscellaneousBits(1)]
    public class ProfileSections
    {
        /// <summary>
        /// Special MUID that indicates a property defined to exist
        /// once in the profile and be shared by all section instances.
        /// </summary>
        public static byte[] Global;

        /// <summary>
        /// Section containing properties for the Microsoft Exchange Server.
        /// </summary>
        public static byte[] Exchange;

        /// <summary>
        /// Section containing user interface properties for the Microsoft Outlook® client
        /// under Microsoft Exchange Server and the Microsoft Outlook client with Internet mail.
        /// </summary>
        public static byte[] Outlook;

        /// <summary>
        /// Section containing warehouse properties for services that do not use their own
        /// profile section.
        /// </summary>
        public static byte[] Accounts;

        /// <summary>
        /// Section containing connection information for remote services that are associated
        /// with an account, such as an internet mail provider, and where only one connection
        /// can be active at a time.
        /// </summary>
        public static byte[] Connection;

        /// <summary>
        /// The static constructor fills each profile section MUID once, as a shared, writable
        /// 16-byte array.
        /// </summary>
        static ProfileSections()
        {
            {
                // Global and Exchange are filled with the same 16 bytes, so a byte comparison
                // returns equal for the two.
                byte[] @as = new byte[16];
                @as.Initialize();
                Global = @as;
                @as[0] = (byte)19;
                Global[1] = (byte)219;
                Global[2] = (byte)176;
                Global[3] = (byte)200;
                Global[4] = (byte)170;
                Global[5] = (byte)5;
                Global[6] = (byte)16;
                Global[7] = (byte)26;
                Global[8] = (byte)155;
                Global[9] = (byte)176;
                Global[10] = (byte)0;
                Global[11] = (byte)170;
                Global[12] = (byte)0;
                Global[13] = (byte)47;
                Global[14] = (byte)196;
                Global[15] = (byte)90;
            }
            {
                byte[] ab = new byte[16];
                ab.Initialize();
                Exchange = ab;
                ab[0] = (byte)19;
                Exchange[1] = (byte)219;
                Exchange[2] = (byte)176;
                Exchange[3] = (byte)200;
                Exchange[4] = (byte)170;
                Exchange[5] = (byte)5;
                Exchange[6] = (byte)16;
                Exchange[7] = (byte)26;
                Exchange[8] = (byte)155;
                Exchange[9] = (byte)176;
                Exchange[10] = (byte)0;
                Exchange[11] = (byte)170;
                Exchange[12] = (byte)0;
                Exchange[13] = (byte)47;
                Exchange[14] = (byte)196;
                Exchange[15] = (byte)90;
            }
            {
                // Most of this identifier is zero bytes. Only bytes 0 to 2, 8 and 15 are set.
                byte[] r = new byte[16];
                r.Initialize();
                Outlook = r;
                r[0] = (byte)10;
                Outlook[1] = (byte)13;
                Outlook[2] = (byte)2;
                Outlook[3] = (byte)0;
                Outlook[4] = (byte)0;
                Outlook[5] = (byte)0;
                Outlook[6] = (byte)0;
                Outlook[7] = (byte)0;
                Outlook[8] = (byte)192;
                Outlook[9] = (byte)0;
                Outlook[10] = (byte)0;
                Outlook[11] = (byte)0;
                Outlook[12] = (byte)0;
                Outlook[13] = (byte)0;
                Outlook[14] = (byte)0;
                Outlook[15] = (byte)70;
            }
            {
                byte[] p = new byte[16];
                p.Initialize();
                Accounts = p;
                p[0] = (byte)147;
                Accounts[1] = (byte)117;
                Accounts[2] = (byte)207;
                Accounts[3] = (byte)240;
                Accounts[4] = (byte)65;
                Accounts[5] = (byte)49;
                Accounts[6] = (byte)17;
                Accounts[7] = (byte)211;
                Accounts[8] = (byte)184;
                Accounts[9] = (byte)138;
                Accounts[10] = (byte)0;
                Accounts[11] = (byte)16;
                Accounts[12] = (byte)75;
                Accounts[13] = (byte)42;
                Accounts[14] = (byte)102;
                Accounts[15] = (byte)118;
            }
            {
                byte[] n = new byte[16];
                n.Initialize();
                Connection = n;
                n[0] = (byte)90;
                Connection[1] = (byte)207;
                Connection[2] = (byte)118;
                Connection[3] = (byte)163;
                Connection[4] = (byte)102;
                Connection[5] = (byte)85;
                Connection[6] = (byte)17;
                Connection[7] = (byte)206;
                Connection[8] = (byte)163;
                Connection[9] = (byte)154;
                Connection[10] = (byte)0;
                Connection[11] = (byte)170;
                Connection[12] = (byte)0;
                Connection[13] = (byte)74;
                Connection[14] = (byte)202;
                Connection[15] = (byte)250;
            }
        }
    }

    /// <summary>
    /// MID that uniquely identifies the encoding for a file ATtachment.
    /// The encoding indicates how the message store provider is filtering the file attachment information.
    /// </summary>
    [MiscellaneousBits(1)]
    public class PR_ATTACH_ENCODING
    {
        /// <summary>
        /// True if the encoded data is wrapped by the TNEF wrapper.
        /// </summary>
        public static byte[] OidTnef;

        /// <summary>
        /// True if the encoded data is wrapped by the object linking and embedding (OLE) wrapper.
        /// </summary>
        public static byte[] OidOle;

        /// <summary>
        /// True if the encoded data is OLE-stream filtered from the original OLE-compound data. 
        /// The property must be set on the OLE s/b attachment containing an OLE property.
        /// </summary>
        public static byte[] OidOle1;

        /// <summary>
        /// True if the encoded data is OLE-stream filtered from the original OLE-storage data. 
        /// The property must be set on the OLE s/b attachment containing an OLE-storage property.
        /// </summary>
        public static byte[] OidOle1Storage;

        /// <summary>
        /// True if the encoded data is OLE-stream filtered from the original OLE-compound data. 
        /// The property must be set on the OLE s/b attachment containing an OLE property.
        /// </summary>
        public static byte[] OidOle2;

        /// <summary>
        /// True if the encoded data is OLE-stream filtered from the original OLE-storage data. 
        /// The property must be set on the OLE s/b attachment containing an OLE-Storage property.
        /// </summary>
        public static byte[] OidOle2Storage;

        /// <summary>
        /// True if the encoded data is wrapped by the MacBinary wrapper.
        /// </summary>
        public static byte[] OidMacBinary;

        /// <summary>
        /// True if the encoded data is wrapped by the Multipurpose Internet Mail Extensions (MIME) wrapper.
        /// </summary>
        public static byte[] OidMimeTag;
        /// <summary>
        /// The encoding identifiers are variable length rather than 16 bytes: 9, 10 or 11 bytes.
        /// Use the array length when comparing or copying, not a fixed size of 16.
        /// </summary>
        static PR_ATTACH_ENCODING()
        {
            {
                // All eight identifiers start with the same seven bytes. They differ only in byte
                // 7 and in the bytes after it.
                byte[] @do = new byte[9];
                @do.Initialize();
                OidTnef = @do;
                @do[0] = (byte)42;
                OidTnef[1] = (byte)134;
                OidTnef[2] = (byte)72;
                OidTnef[3] = (byte)134;
                OidTnef[4] = (byte)247;
                OidTnef[5] = (byte)20;
                OidTnef[6] = (byte)3;
                OidTnef[7] = (byte)10;
                OidTnef[8] = (byte)1;
            }
            {
                // OidOle is 9 bytes. OidOle1 and OidOle2 repeat these 9 bytes and add one more
                // byte, so a prefix match on OidOle also matches them.
                byte[] cb = new byte[9];
                cb.Initialize();
                OidOle = cb;
                cb[0] = (byte)42;
                OidOle[1] = (byte)134;
                OidOle[2] = (byte)72;
                OidOle[3] = (byte)134;
                OidOle[4] = (byte)247;
                OidOle[5] = (byte)20;
                OidOle[6] = (byte)3;
                OidOle[7] = (byte)10;
                OidOle[8] = (byte)3;
            }
            {
                // This is OidOle plus a trailing byte of 1. OidOle1Storage then adds one more byte
                // of 1, making 11 bytes.
                byte[] by = new byte[10];
                by.Initialize();
                OidOle1 = by;
                by[0] = (byte)42;
                OidOle1[1] = (byte)134;
                OidOle1[2] = (byte)72;
                OidOle1[3] = (byte)134;
                OidOle1[4] = (byte)247;
                OidOle1[5] = (byte)20;
                OidOle1[6] = (byte)3;
                OidOle1[7] = (byte)10;
                OidOle1[8] = (byte)3;
                OidOle1[9] = (byte)1;
            }
            {
                byte[] @as = new byte[11];
                @as.Initialize();
                OidOle1Storage = @as;
                @as[0] = (byte)42;
                OidOle1Storage[1] = (byte)134;
                OidOle1Storage[2] = (byte)72;
                OidOle1Storage[3] = (byte)134;
                OidOle1Storage[4] = (byte)247;
                OidOle1Storage[5] = (byte)20;
                OidOle1Storage[6] = (byte)3;
                OidOle1Storage[7] = (byte)10;
                OidOle1Storage[8] = (byte)3;
                OidOle1Storage[9] = (byte)1;
                OidOle1Storage[10] = (byte)1;
            }
            {
                // This is OidOle plus a trailing byte of 2. OidOle2Storage adds one more byte of
                // 1, making 11 bytes.
                byte[] ab = new byte[10];
                ab.Initialize();
                OidOle2 = ab;
                ab[0] = (byte)42;
                OidOle2[1] = (byte)134;
                OidOle2[2] = (byte)72;
                OidOle2[3] = (byte)134;
                OidOle2[4] = (byte)247;
                OidOle2[5] = (byte)20;
                OidOle2[6] = (byte)3;
                OidOle2[7] = (byte)10;
                OidOle2[8] = (byte)3;
                OidOle2[9] = (byte)2;
            }
            {
                byte[] r = new byte[11];
                r.Initialize();
                OidOle2Storage = r;
                r[0] = (byte)42;
                OidOle2Storage[1] = (byte)134;
                OidOle2Storage[2] = (byte)72;
                OidOle2Storage[3] = (byte)134;
                OidOle2Storage[4] = (byte)247;
                OidOle2Storage[5] = (byte)20;
                OidOle2Storage[6] = (byte)3;
                OidOle2Storage[7] = (byte)10;
                OidOle2Storage[8] = (byte)3;
                OidOle2Storage[9] = (byte)2;
                OidOle2Storage[10] = (byte)1;
            }
            {
                // This differs from OidTnef only at byte 7.
                byte[] p = new byte[9];
                p.Initialize();
                OidMacBinary = p;
                p[0] = (byte)42;
                OidMacBinary[1] = (byte)134;
                OidMacBinary[2] = (byte)72;
                OidMacBinary[3] = (byte)134;
                OidMacBinary[4] = (byte)247;
                OidMacBinary[5] = (byte)20;
                OidMacBinary[6] = (byte)3;
                OidMacBinary[7] = (byte)11;
                OidMacBinary[8] = (byte)1;
            }
            {
                byte[] n = new byte[9];
                n.Initialize();
                // This differs from OidTnef only at byte 8.
                OidMimeTag = n;
                n[0] = (byte)42;
                OidMimeTag[1] = (byte)134;
                OidMimeTag[2] = (byte)72;
                OidMimeTag[3] = (byte)134;
                OidMimeTag[4] = (byte)247;
                OidMimeTag[5] = (byte)20;
                OidMimeTag[6] = (byte)3;
                OidMimeTag[7] = (byte)10;
                OidMimeTag[8] = (byte)4;
            }
        }
    }

    /// <summary>
    /// MUIDs that identify the type of a message store.
    /// </summary>
    [MiscellaneousBits(1)]
    public class PR_MDB_PROVIDER
    {
        /// <summary>
        /// MUID that identifies the primary messaging user mailbox store.
        /// </summary>
        public static byte[] PrimaryUserGuid;

        /// <summary>
        /// MUID that identifies the delegate mailbox store associated with a user.
        /// </summary>
        public static byte[] DelegateGuid;

        /// <summary>
        /// MUID that identifies the public folder store.
        /// </summary>
        public static byte[] PublicGuid;

        /// <summary>
        /// MUID that identifies the mailbox or private folder store.
        /// </summary>
        public static byte[] XportGuid;

        /// <summary>
        /// MUID that identifies the Windows 95 shipping message store provider.
        /// </summary>
        public static byte[] PersonalGuid;

        /// <summary>
        /// MUID that identifies the local messagestore.
        /// </summary>
        public static byte[] LocalStoreGuid;

        /// <summary>
        /// MUID used internally by MAPI for virtual message stores.
        /// </summary>
        public static byte[] PersistStoreGuid;

        /// <summary>
        /// MUID used with internal testing routines.
        /// </summary>
        public static byte[] IrisGuid;
        /// <summary>
        /// The static constructor fills each store-type MUID once, as a shared, writable 16-byte
        /// array.
        /// </summary>
        static PR_MDB_PROVIDER()
        {
            {
                byte[] @do = new byte[16];
                @do.Initialize();
                PrimaryUserGuid = @do;
                @do[0] = (byte)84;
                PrimaryUserGuid[1] = (byte)148;
                PrimaryUserGuid[2] = (byte)161;
                PrimaryUserGuid[3] = (byte)192;
                PrimaryUserGuid[4] = (byte)41;
                PrimaryUserGuid[5] = (byte)127;
                PrimaryUserGuid[6] = (byte)16;
                PrimaryUserGuid[7] = (byte)27;
                PrimaryUserGuid[8] = (byte)165;
                PrimaryUserGuid[9] = (byte)135;
                PrimaryUserGuid[10] = (byte)8;
                PrimaryUserGuid[11] = (byte)0;
                PrimaryUserGuid[12] = (byte)43;
                PrimaryUserGuid[13] = (byte)42;
                PrimaryUserGuid[14] = (byte)37;
                PrimaryUserGuid[15] = (byte)23;
            }
            {
                byte[] cb = new byte[16];
                cb.Initialize();
                DelegateGuid = cb;
                cb[0] = (byte)158;
                DelegateGuid[1] = (byte)180;
                DelegateGuid[2] = (byte)119;
                DelegateGuid[3] = (byte)0;
                DelegateGuid[4] = (byte)116;
                DelegateGuid[5] = (byte)228;
                DelegateGuid[6] = (byte)17;
                DelegateGuid[7] = (byte)206;
                DelegateGuid[8] = (byte)140;
                DelegateGuid[9] = (byte)94;
                DelegateGuid[10] = (byte)0;
                DelegateGuid[11] = (byte)170;
                DelegateGuid[12] = (byte)0;
                DelegateGuid[13] = (byte)66;
                DelegateGuid[14] = (byte)84;
                DelegateGuid[15] = (byte)226;
            }
            {
                // PublicGuid shares bytes 6 to 15 with MUIDS.StorePublic but differs in bytes 0 to
                // 5, so the two cannot be used in place of each other.
                byte[] by = new byte[16];
                by.Initialize();
                PublicGuid = by;
                by[0] = (byte)120;
                PublicGuid[1] = (byte)178;
                PublicGuid[2] = (byte)250;
                PublicGuid[3] = (byte)112;
                PublicGuid[4] = (byte)175;
                PublicGuid[5] = (byte)247;
                PublicGuid[6] = (byte)17;
                PublicGuid[7] = (byte)205;
                PublicGuid[8] = (byte)155;
                PublicGuid[9] = (byte)200;
                PublicGuid[10] = (byte)0;
                PublicGuid[11] = (byte)170;
                PublicGuid[12] = (byte)0;
                PublicGuid[13] = (byte)47;
                PublicGuid[14] = (byte)196;
                PublicGuid[15] = (byte)90;
            }
            {
                byte[] @as = new byte[16];
                @as.Initialize();
                XportGuid = @as;
                @as[0] = (byte)169;
                XportGuid[1] = (byte)6;
                XportGuid[2] = (byte)64;
                XportGuid[3] = (byte)224;
                XportGuid[4] = (byte)214;
                XportGuid[5] = (byte)147;
                XportGuid[6] = (byte)17;
                XportGuid[7] = (byte)205;
                XportGuid[8] = (byte)175;
                XportGuid[9] = (byte)149;
                XportGuid[10] = (byte)0;
                XportGuid[11] = (byte)170;
                XportGuid[12] = (byte)0;
                XportGuid[13] = (byte)74;
                XportGuid[14] = (byte)53;
                XportGuid[15] = (byte)195;
            }
            {
                // These 16 bytes match MUIDS.StorePersonal.
                byte[] ab = new byte[16];
                ab.Initialize();
                PersonalGuid = ab;
                ab[0] = (byte)78;
                PersonalGuid[1] = (byte)73;
                PersonalGuid[2] = (byte)84;
                PersonalGuid[3] = (byte)65;
                PersonalGuid[4] = (byte)249;
                PersonalGuid[5] = (byte)191;
                PersonalGuid[6] = (byte)184;
                PersonalGuid[7] = (byte)1;
                PersonalGuid[8] = (byte)0;
                PersonalGuid[9] = (byte)170;
                PersonalGuid[10] = (byte)0;
                PersonalGuid[11] = (byte)55;
                PersonalGuid[12] = (byte)217;
                PersonalGuid[13] = (byte)110;
                PersonalGuid[14] = (byte)0;
                PersonalGuid[15] = (byte)0;
            }
            {
                // LocalStoreGuid shares bytes 10 to 15 with MUIDS.StoreLocal and MUIDS.STLocal but
                // differs in bytes 0 to 9.
                byte[] r = new byte[16];
                r.Initialize();
                LocalStoreGuid = r;
                r[0] = (byte)45;
                LocalStoreGuid[1] = (byte)229;
                LocalStoreGuid[2] = (byte)107;
                LocalStoreGuid[3] = (byte)161;
                LocalStoreGuid[4] = (byte)100;
                LocalStoreGuid[5] = (byte)110;
                LocalStoreGuid[6] = (byte)17;
                LocalStoreGuid[7] = (byte)210;
                LocalStoreGuid[8] = (byte)141;
                LocalStoreGuid[9] = (byte)78;
                LocalStoreGuid[10] = (byte)0;
                LocalStoreGuid[11] = (byte)192;
                LocalStoreGuid[12] = (byte)79;
                LocalStoreGuid[13] = (byte)174;
                LocalStoreGuid[14] = (byte)35;
                LocalStoreGuid[15] = (byte)113;
            }
            {
                byte[] p = new byte[16];
                p.Initialize();
                PersistStoreGuid = p;
                p[0] = (byte)152;
                PersistStoreGuid[1] = (byte)162;
                PersistStoreGuid[2] = (byte)61;
                PersistStoreGuid[3] = (byte)103;
                PersistStoreGuid[4] = (byte)98;
                PersistStoreGuid[5] = (byte)207;
                PersistStoreGuid[6] = (byte)77;
                PersistStoreGuid[7] = (byte)52;
                PersistStoreGuid[8] = (byte)130;
                PersistStoreGuid[9] = (byte)121;
                PersistStoreGuid[10] = (byte)219;
                PersistStoreGuid[11] = (byte)250;
                PersistStoreGuid[12] = (byte)106;
                PersistStoreGuid[13] = (byte)80;
                PersistStoreGuid[14] = (byte)139;
                PersistStoreGuid[15] = (byte)49;
            }
            {
                byte[] n = new byte[16];
                n.Initialize();
                IrisGuid = n;
                n[0] = (byte)75;
                IrisGuid[1] = (byte)69;
                IrisGuid[2] = (byte)6;
                IrisGuid[3] = (byte)238;
                IrisGuid[4] = (byte)240;
                IrisGuid[5] = (byte)177;
                IrisGuid[6] = (byte)161;
                IrisGuid[7] = (byte)71;
                IrisGuid[8] = (byte)170;
                IrisGuid[9] = (byte)5;
                IrisGuid[10] = (byte)87;
                IrisGuid[11] = (byte)41;
                IrisGuid[12] = (byte)125;
                IrisGuid[13] = (byte)10;
                IrisGuid[14] = (byte)8;
                IrisGuid[15] = (byte)74;
            }
        }
    }
}
