/*
 * Holds profile helper types: a static forwarder that returns mapisvc.inf paths, a
 * section/key/value record, a serializable set of RPC over HTTP settings, and a flags enum of
 * profile options.
 */
using System;
using System.Security;
using Microsoft.VisualC;
using MAPI33.Utilities;
using MAPI33.SmartEnums;
using MAPI33.Helpers.EntryIds;
using MAPI33.WellKnownValues;
using MAPI33.StructsClasses;

namespace MAPI33.Helpers
{    
    public abstract partial class Profile
    {
        /// <summary>
        /// Delegates to the static method of the same name on the nested MAPISVCINF class, which
        /// fills Paths.
        /// </summary>
        public static void GetMapiSvcInfPaths(out string[] Paths)
        {
            MAPISVCINF.GetMapiSvcInfPaths(out Paths);
        }

        [MiscellaneousBits(1)]
        private partial class MAPISVCINF
        {
            public string Section;
            public string Key;
            public string Value;

            /// <summary>
            /// Stores the three strings as given, with no null checks.
            /// </summary>
            public MAPISVCINF(string section, string key, string value)
            {
                Section = section;
                Key = key;
                Value = value;
            }
        }

        [Serializable]
        public class RpcOnHttp
        {
            public bool UseRpcOnHttpMode;

            public bool UseSslOnly;

            public bool MutuallyAuthenticate;

            public bool HttpFirstOnFast;

            public bool HttpFirstOnSlow;

            public string ProxyServer;

            public string ProxyServerPrincipalName;

            public MAPI33.WellKnownValues.PR_ROH_PROXY_AUTH_SCHEME ProxyAuthenticationFlags;   

        }

        [Flags()]
        public enum FLAGS: uint
        {
            AddPrivateAndPublicStore = 1,
            AddPersonalStore = 2,
            AddOutlookAdderssBook = 4,
            AddUnicodePersonalStore = 8,
            UseDn = 0x1000,
            UseAdminPrivilege = 0x2000,
            /// <summary>
            /// Unlike the other members, this value is not a single bit. 0x7001 is 0x4000 |
            /// UseAdminPrivilege | UseDn | AddPrivateAndPublicStore, and 0x4000 has no member of
            /// its own.
            /// </summary>
            AsMicrosoftSystemAttendant = 0x7001,
            UseCachedExchangeMode = 0x8000
        }       

    }    
}
