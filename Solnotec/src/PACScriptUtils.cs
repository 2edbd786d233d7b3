using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Solnotec
{
    /// <summary>
    /// Static helpers behind the proxy auto-configuration script functions. Every public helper
    /// returns false, -1 or an empty string on null, empty or rejected input rather than throwing.
    /// </summary>
    public class PACScriptUtils
    {
        # region Public Methods

        #region Convenience Functions

        /**
         * Deterimines whether the specified url resolves to a non-fully qualified domain
         * name (i.e., your current domain will be appended). Determines this simply by
         * making sure that the hostname has no dots in it.
         * 
         * isPlainHostName("www") = true
         * isPlainHostName("www.domain.com") = false
         */
        public static bool IsPlainHostName(string host)
        {
            if (host == null || host.Length == 0) {
                return false;
            }

            return Regex.IsMatch(host, Util.RexDnsIpAddress4);
        }

        /**
         * 
         * Determines whether or not the sDomain specified matches the ending of the
         * hostname specified by "host".
         *
         * dnsDomainIs("www.example.org", ".example.org") = true
         * dnsDomainIs("www.example.org", ".com") = false
         */
        public static bool DnsDomainIs(string host, string domain)
        {
            if(host == null || host.Length == 0 || domain == null || domain.Length == 0) {
                return false;
            }

            // The domain must begin with a dot. The rest of the domain, after the dot, is
            // validated separately. This keeps "example.org" from matching "badexample.org" by a
            // bare suffix.
            if (!Regex.IsMatch(host, Util.RexIpAddress)
                || domain[0] != '.'
                || !Regex.IsMatch(domain.Substring(1), Util.RexDomainDnsIpAddress)) {

                return false;
            }

            return (host.ToLower().EndsWith(domain.ToLower()));
        }


        /**
         * Determines whether the specified hostdom is either equal to host or
         * the host's subdomain.
         *
         * localHostOrDomainIs("www.netscape.com", "www.netscape.com") = true
         * localHostOrDomainIs("www", "www.netscape.com") = true
         * localHostOrDomainIs("www.mcom.com", "www.netscape.com") = false
         */
        public static bool LocalHostOrDomainIs(string host, string hostdom)
        {
            if (host == null || host.Length == 0 || hostdom == null || hostdom.Length == 0) {
                return false;
            }

            if (!Regex.IsMatch(host, Util.RexIpAddress) || !Regex.IsMatch(hostdom, Util.RexSubDomainOrHostDnsIpAddress)) {
                return false;
            }

            // Both strings are lowered before the equality and prefix checks, so the comparison
            // ignores case.
            host = host.ToLower();
            hostdom = hostdom.ToLower();

            // host matches exactly
            if(host == hostdom) {
                return true;
            }

            return (hostdom.StartsWith(host) && hostdom[host.Length] == '.');
        }


        /**
         * 
         * Determines whether or not the specified host is resolvable.
         *
         * isResolvable("www.netscape.com") == true
         * isResolvable("unknownhost") == false
         */
        public static bool IsResolvable(string host)
        {
            if (host == null || host.Length == 0 || !Regex.IsMatch(host, Util.RexIpAddress)) {
                return false;
            }

            try
            {
                // Only whether resolution throws matters here. The returned entry is not used.
                IPHostEntry ipe = Dns.Resolve(host);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /**
         *
         * Determines whether or not a specified host address is in the pattern
         * network given the specified network mask. For instance:
         *
         * isInNet(host, "198.95.256.0", "255.255.255.0")
         */
        public static bool IsInNet(string host, string pattern, string mask)
        {
            if (host == null || host.Length == 0 || pattern == null || pattern.Length == 0 ||
                mask == null || mask.Length == 0) {

                return false;
            }

            if (!Regex.IsMatch(host, Util.RexIpAddress) ||
                !Regex.IsMatch(pattern, Util.RexNumericIpAddress) ||
                !Regex.IsMatch(mask, Util.RexNumericIpAddress)) {

                return false;
            }

            try {
                // The host is resolved first so that a name and a literal address are handled the
                // same way. If resolution fails, the catch returns false.
                IPHostEntry ipe = Dns.Resolve(host);
                
                // step through each of the adapters on the host
                foreach (IPAddress address in ipe.AddressList) {
                    // Only the first four bytes are compared. An IPv6 address gives 16 bytes, so
                    // only its first four take part in the match.
                    byte[] ipBytes = address.GetAddressBytes();

                    int ptrnIdx = 0;
                    int maskIdx = 0;
                    bool match = false;

                    // compare the pattern to the address based on the mask
                    for (int i = 0; i < 4; i++) {
                        int newPtrnIdx = pattern.IndexOf('.', ptrnIdx);
                        int newMaskIdx = mask.IndexOf('.', maskIdx);

                        // Both indexes move to the end together, even if only one string has run
                        // out of dots. The loop always runs four times, so the dotted-quad check
                        // on pattern and mask must hold or byte.Parse throws and the catch returns
                        // false.
                        if (newPtrnIdx < 0 || newMaskIdx < 0) {
                            newPtrnIdx = pattern.Length;
                            newMaskIdx = mask.Length;
                        }

                        // byte.Parse throws on values above 255 or on empty parts, such as
                        // "1..2.3". The outer catch turns that into false instead of letting it
                        // escape.
                        byte ptrnVal = byte.Parse(pattern.Substring(ptrnIdx, newPtrnIdx - ptrnIdx));
                        byte maskVal = byte.Parse(mask.Substring(maskIdx, newMaskIdx - maskIdx));

                        match = ((ipBytes[i] & maskVal) == (ptrnVal & maskVal));
                        if (!match) {
                            break;
                        }

                        ptrnIdx = newPtrnIdx + 1;
                        maskIdx = newMaskIdx + 1;
                    }

                    // if the answer is true for this address, true is the
                    // result for the function, otherwise continue to the
                    // next address
                    if (match) {
                        return true;
                    }

                }

                return false;
            }
            catch {
                return false;
            }
        }


        /**
         *
         * Resolves a host name to an IP Address. Returns false if host cannot be
         * resolved.
         *
         * dnsResolve("home.netscape.com") == "10.0.0.1"
         */
        public static string DnsResolve(string host)
        {
            if (host == null || host.Length == 0 || !Regex.IsMatch(host, Util.RexIpAddress)) {
                return string.Empty;
            }

            try {
                IPHostEntry ipe = Dns.Resolve(host);
                // Only the first address of the resolved list is returned, even when the host has
                // several.
                return ipe.AddressList[0].ToString();
            }
            catch {
                return string.Empty;
            }
        }


        /**
         *
         * Determines the IP Address of the machine that the browser is running on.
         *
         * myIpAddress() == "10.0.0.1"
         */
        public static string MyIpAddress()
        {
            try {
                
                string hostName = Dns.GetHostName();
                // This goes through DnsResolve, so a failure there also shows up as an empty
                // string, not as an exception.
                return DnsResolve(hostName);
            }
            catch {
                return string.Empty;
            }
        }


        /**
         * 
         * Determines the number of DNS domain levels there are in the specified
         * hostname.
         *
         * dnsDomainLevels("myhost") = 0
         * dnsDomainLevels("www.mozilla.org") = 2
         * 
         */
        public static int DnsDomainLevels(string host)
        {
            if (host == null || host.Length == 0 || !Regex.IsMatch(host, Util.RexIpAddress)) {
                // The value -1 marks input that was rejected, so callers can tell it apart from a
                // plain name, which gives 0.
                return -1;
            }
            
            int levels = 0;
            int start = 0;
            while ((start = host.IndexOf('.', start)) > 0) {
                levels++;
                // Stepping one past the dot that was found is what keeps IndexOf from returning
                // the same position forever.
                start++;
            }

            return levels;
        }


        /// <summary>
        /// These are the characters that are special in .NET regex syntax and that this method
        /// escapes or rewrites. '*' and '?' are in the list only so the loop stops on them and
        /// turns them into ".*" and ".?".
        /// </summary>
        private static readonly char[] regexSpecChars = new char[] { '.', '$', '^', '{', '[', '(', '|', ')', '*', '+', '?', '\\' };

        /**
         * 
         * Determines whether the host or url specified matches the shell expression
         * supplied. Shell expressions are basically regular expressions, except the
         * shell expressions are mostly limited to using '*' and '?' to match against
         * portions of the hostname or url supplied.
         *
         * shExpMatch("www.netscape.com", "*.netscape.com") = true
         * shExpMatch("www.netscape.com", "www.*.com") = true
         * shExpMatch("www.netscape.com", "home.netscape.com") = false
         */
        public static bool ShExpMatch(string str, string shexp)
        {
            // escape the regex's first
            try {
                int idx = 0;
                // Each special character gets a prefix inserted in front of it: '*' and '?' get
                // '.', so they become ".*" and ".?", and every other special character gets a
                // backslash. Because the insert shifts the original character one place right, idx
                // += 2 steps past both the prefix and the character. Without that, the loop would
                // find the same character again and never end. For example, "*.netscape.com"
                // becomes ".*\.netscape\.com".
                while ((idx = shexp.IndexOfAny(regexSpecChars,idx)) >= 0) {
                    // escape
                    if (shexp[idx] != '*' && shexp[idx] != '?') {
                        shexp = shexp.Insert(idx, @"\");
                    }

                    // otherwise replace the shell expression
                    else {
                        shexp = shexp.Insert(idx, ".");
                    }

                    // move past '?<char>' or '\*'
                    idx += 2;
                }

                return Regex.IsMatch(str, shexp, RegexOptions.IgnoreCase);
            }
            catch {
                return false;
            }
        }

        #endregion

        #region Date and Time Functions
        /// <summary>
        /// These alternations are used with Regex.IsMatch and carry no anchors.
        /// </summary>
        private const string MO = @"JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC";
        private const string WD = @"SUN|MON|TUE|WED|THU|FRI|SAT";
        /// <summary>
        /// This is the only time-zone word the date and time functions accept.
        /// </summary>
        private const string GMT = @"GMT";

        public static bool WeekdayRange(params string[] plist)
        {
            // The script passes a variable number of arguments. The count alone picks the
            // overload, and any count other than 1 to 3 gives false.
            switch (plist.Length)
            {
                case 1:
                    return WeekdayRange(plist[0]);
                case 2:
                    return WeekdayRange(plist[0], plist[1]);
                case 3:
                    return WeekdayRange(plist[0], plist[1], plist[2]);
                default:
                    return false;
            }
        }

        /**
         * Validate the following function calls:
         *
         * 1. weekdayRange("<wd1>") => { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" },
         *
         * Example: 
         * weekdayRange("WED") returns true if the current day of the
         *          week is Wednesday in the local time zone.
         */
        private static bool WeekdayRange(string wd1)
        {
            if (wd1 == null || wd1.Length == 0) {
                return false;
            }

            string wdStr = wd1.ToUpper();

            if (!Regex.IsMatch(wdStr, WD)) {
                return false;
            }

            // Local time is used. Near midnight the local day and the UTC day can differ.
            DateTime now = DateTime.Now;
            return (now.DayOfWeek == StrToDayOfWeek(wdStr));
        }

        
        /**
         * Validate the following function calls:
         *
         * 1. weekdayRange("<wd1>", "<wd2|gmt>") => { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" },
         *
         * Example: 
         * weekdayRange("MON", "FRI") returns true if the current day of the
         *          week is Monday thru Friday in the local time zone.
         *          
         * Example:
         * weekdayRange("SUN", "GMT") true if it is Sunday GMT.
         */
        private static bool WeekdayRange(string wd1, string wd2OrGmt)
        {
            if (wd1 == null || wd1.Length == 0 || wd2OrGmt == null || wd2OrGmt.Length == 0) {
                return false;
            }

            string wdStr = wd1.ToUpper();
            string wd2OrGmtStr = wd2OrGmt.ToUpper();

            // The second argument is either a weekday or the literal "GMT". Anything else rejects
            // the call.
            if (!Regex.IsMatch(wdStr, WD) || (!Regex.IsMatch(wd2OrGmtStr, WD) && (wd2OrGmtStr != GMT))) {
                return false;
            }

            // in the gmt case
            if (wd2OrGmtStr == GMT) {
                DateTime gmt = DateTime.UtcNow;
                return (gmt.DayOfWeek == StrToDayOfWeek(wdStr));
            }

            DateTime now = DateTime.Now;
            DayOfWeek nowEnum = now.DayOfWeek;
            DayOfWeek wd1Enum = StrToDayOfWeek(wdStr);
            DayOfWeek wd2Enum = StrToDayOfWeek(wd2OrGmtStr);

            // if range is S - W, then now = S - M - W
            if (wd1Enum >= wd2Enum) {
                return (nowEnum <= wd2Enum || nowEnum >= wd1Enum);
            }

            // now - must fall between them
            return (wd1Enum <= nowEnum) && (nowEnum <= wd2Enum);
        }


        /**
         * Validate the following function calls:
         *
         * 1. weekdayRange("<wd1>", "<wd2>", "gmt") => { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" },
         * 
         * Example: 
         * weekdayRange("MON", "FRI", "GMT") the same thing, except in Greenwich Mean Time 
         *          (GMT) rather than local time. In other words, Monday thru Friday in GMT.
         */
        private static bool WeekdayRange(string wd1, string wd2, string gmt)
        {
            if (wd1 == null || wd1.Length == 0 || wd2 == null || wd2.Length == 0 ||
                gmt == null || gmt.Length == 0) {
                return false;
            }

            string wd1Str = wd1.ToUpper();
            string wd2Str = wd2.ToUpper();
            string gmtStr = gmt.ToUpper();

            if (!Regex.IsMatch(wd1Str, WD) || !Regex.IsMatch(wd2Str, WD) || gmtStr != GMT) {
                return false;
            }

            DateTime nowGmt = DateTime.UtcNow;
            DayOfWeek nowEnum = nowGmt.DayOfWeek;
            DayOfWeek wd1Enum = StrToDayOfWeek(wd1Str);
            DayOfWeek wd2Enum = StrToDayOfWeek(wd2Str);

            // if range is S - W, then now = S - M - W
            if (wd1Enum >= wd2Enum) {
                return (nowEnum <= wd2Enum || nowEnum >= wd1Enum);
            }

            // now - must fall between them
            return (wd1Enum <= nowEnum && nowEnum <= wd2Enum);
        }

        public static bool DateRange(params object[] plist)
        {
            // Overloads are chosen by the runtime type of each boxed argument. Only int and string
            // are recognised, so a long, a double or a null argument falls through to false.
            switch (plist.Length)
            {
                case 1:
                    if (plist[0] is int)
                    {
                        return DateRange(((int)plist[0]));
                    }
                    else if (plist[0] is string)
                    {
                        return DateRange(((string)plist[0]));
                    }
                    break;
                case 2:
                    if (plist[0] is int)
                    {
                        if (plist[1] is int)
                        {
                            return DateRange((int)plist[0], (int)plist[1]);
                        }
                        else if (plist[1] is string)
                        {
                            return DateRange((int)plist[0], (string)plist[1]);
                        }
                    }
                    else if (plist[0] is string && plist[1] is string)
                    {
                        return DateRange((string)plist[0], (string)plist[1]);
                    }
                    break;
                case 3:
                    // With three arguments, a trailing string is the GMT marker. The one form
                    // whose third argument is an int is day, month, year.
                    if (plist[2] is string)
                    {
                        if (plist[0] is int && plist[1] is int)
                        {
                            return DateRange((int)plist[0], (int)plist[1], (string)plist[2]);
                        }
                        else if (plist[0] is string && plist[1] is string)
                        {
                            return DateRange((string)plist[0], (string)plist[1], (string)plist[2]);
                        }
                        else if (plist[0] is int && plist[1] is string)
                        {
                            return DateRange((int)plist[0], (string)plist[1], (string)plist[2]);
                        }
                    }
                    else if (plist[0] is int && plist[1] is string && plist[2] is int)
                    {
                        return DateRange((int)plist[0], (string)plist[1], (int)plist[2]);
                    }
                    break;
                case 4:
                    // With four arguments, the order of ints and strings tells day, month,
                    // day-or-year, month-or-GMT apart from month, year, month, year.
                    if (plist[0] is int && plist[1] is string && plist[2] is int && plist[3] is string)
                    {
                        return DateRange((int)plist[0], (string)plist[1], (int)plist[2], (string)plist[3]);
                    }
                    else if (plist[0] is string && plist[1] is int && plist[2] is string && plist[3] is int)
                    {
                        return DateRange((string)plist[0], (int)plist[1], (string)plist[2], (int)plist[3]);
                    }
                    break;
                case 5:
                    if (plist[4] is string)
                    {
                        if (plist[0] is int && plist[1] is string && plist[2] is int && plist[3] is string)
                        {
                            return DateRange((int)plist[0], (string)plist[1], (int)plist[2], (string)plist[3], (string)plist[4]);
                        }
                        else if (plist[0] is string && plist[1] is int && plist[2] is string && plist[3] is int)
                        {
                            return DateRange((string)plist[0], (int)plist[1], (string)plist[2], (int)plist[3], (string)plist[4]);
                        }
                    }
                    break;
                case 6:
                    if (plist[0] is int && plist[1] is string && plist[2] is int && plist[3] is int && plist[4] is string && plist[5] is int)
                    {
                        return DateRange((int)plist[0], (string)plist[1], (int)plist[2], (int)plist[3], (string)plist[4], (int)plist[5]);
                    }
                    break;
                case 7:
                    if (plist[0] is int && plist[1] is string && plist[2] is int && plist[3] is int && plist[4] is string && plist[5] is int && plist[6] is string)
                    {
                        return DateRange((int)plist[0], (string)plist[1], (int)plist[2], (int)plist[3], (string)plist[4], (int)plist[5], (string)plist[6]);
                    }
                    break;
            }
            return false;
        }

        /**
         * Validate the following function calls:
         *
         * 1. dateRange(<day|year>) => { 1..31, 1900...}
         *
         * Example: 
         * dateRange(1) True every first day of the month. <br>
         * dateRange(1995) True only in the year 1995.
         */
        private static bool DateRange(int dayOrYear)
        {
            // A number from 1 to 31 is a day of the month, and 1900 or more is a year. Zero,
            // negatives and 32 to 1899 are rejected. For example, 1995 is a year and 15 is a day.
            if (dayOrYear <= 0 || (dayOrYear > 31 && dayOrYear < 1900)) {
                return false;
            }

            // get local time now
            DateTime now = DateTime.Now;

            // year case
            if (dayOrYear > 31) {
                return (now.Year == dayOrYear);
            }

            // day ccase
            return (now.Day == dayOrYear);
        }

        /**
         * Validate the following function calls:
         *
         * 1. dateRange(<day|year>, "<month|gmt>") => { 1..31, 1900...}, { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" },
         *
         * Example: 
         * dateRange(1, "JAN") true on the first of January in local time <br>
         * dateRange(1, "GMT") true every first day of the month in GMT <br>
         * dateRange(1995, "GMT") true only in the year 1995 in GMT <br>
         */
        private static bool DateRange(int dayOrYear, string monthOrGmt)
        {
            if ((dayOrYear <= 0 || (dayOrYear > 31 && dayOrYear < 1900)) ||
                (monthOrGmt == null || monthOrGmt.Length == 0)) {
                return false;
            }
            
            string monOrGmtStr = monthOrGmt.ToUpper();
	        if (!Regex.IsMatch(monOrGmtStr, MO) && monOrGmtStr != GMT) {
		        return false;
	        }

            DateTime now;

            // figure out if it is gmt
            if (monOrGmtStr == GMT) {
                now = DateTime.UtcNow;

                // year
                if (dayOrYear > 31) {
                    return (now.Year == dayOrYear);
                }
                // day
                else {
                    return (now.Day == dayOrYear);
                }
            }

            // we know this is the "day month" case
            if (dayOrYear > 31) {
                return false;
            }

            // get local time now
            now = DateTime.Now;

            return (now.Day == dayOrYear && now.Month == StrToMonth(monOrGmtStr));
        }


        /**
         * 2. dateRange(<day>, "<month>", "<gmt>") => { 1..31 }, { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" },
         *
         * Example: 
         * dateRange(23, "FEB", "GMT") true on the 23rd of February in Greenwich Mean Time (GMT)
         * <br>note that "GMT" is the only supported gmt string...
         * <br><i> specifying dateRange(23, "FEB", "EST") is an error. </i>
         */
        private static bool DateRange(int day, string month, string gmt)
        {
            if (day <= 0 || day > 31 || month == null || month.Length == 0 ||
                gmt == null || gmt.Length == 0) {
                return false;
            }

            string mStr = month.ToUpper();
            string gmtStr = gmt.ToUpper();

            if (!Regex.IsMatch(mStr, MO) || gmtStr != GMT) {
                return false;
            }

            // get GMT time
            DateTime ts = DateTime.UtcNow;
            int mE = StrToMonth(mStr);

            // if the day & month match, return true
            if (ts.Day == day && ts.Month == mE) {
                return true;
            }
	        return false;
        }


        /**
         * 3. dateRange(<day>, "<month>", <year>) => { 1..31 }, { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" }, { 1900... }
         *
         * Example:
         * dateRange(23, "FEB", 1997) true on the 23rd of February in 1997.
         */
        private static bool DateRange(int day, string month, int year)
        {
            if (day <= 0 || day > 31 || month == null || month.Length == 0 || year < 1900)
            {
		        return false;
            }

            string mStr = month.ToUpper();
            if (!Regex.IsMatch(mStr, MO)) {
                return false;
            }

            int mE = StrToMonth(mStr);
            DateTime ts = DateTime.Now;
            
            if (ts.Day == day && ts.Month == mE && ts.Year == year) {
                return true;
            }

            return false;
        }

        /**
         * 4. dateRange(<day1|year1>, <day2|year2>) 
         *     => { <1..31>, <1900...>}, { <1..31>, <1900...> },
         *
         * Example:
         * 4. dateRange(20,25) true if the current date is between the 20th and the 25th.
         * <br> dateRange(1995,1997) true if the current year is either 1995, 1996, or 1997.
         */
        private static bool DateRange(int dayOrYear1, int dayOrYear2)
        {
            if ((dayOrYear1 <= 0 || (dayOrYear1 > 31 && dayOrYear1 < 1900)) ||
                (dayOrYear2 <= 0 || (dayOrYear2 > 31 && dayOrYear2 < 1900)) ||
                ((dayOrYear1 <= 31) ^ (dayOrYear2 <= 31))) {
                return false;
            }

            DateTime ts = DateTime.Now;

            // day case
            if (dayOrYear1 <= 31) {
                // The day range does not wrap. If the first day is after the second, as in (25,
                // 5), no day satisfies both tests.
                return (dayOrYear1 <= ts.Day) && (ts.Day <= dayOrYear2);
            }

            // year case
            return (dayOrYear1 <= ts.Year) && (ts.Year <= dayOrYear2);
        }


        /**
         * 5. dateRange("<month>")
         *     { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" }
         *
         * Example:
         * 5. dateRange("JAN") true if the current month is January in the current local time zone.
         */
        private static bool DateRange(string month)
        {
            if (month == null || month.Length == 0) {
                return false;
            }

            string mStr = month.ToUpper();

            if (!Regex.IsMatch(mStr, MO)) {
                return false;
            }

            DateTime ts = DateTime.Now;
            return (ts.Month == StrToMonth(mStr));
        }


        /**
         * 6. dateRange(<month1>, <month2|"gmt">)
         *     => { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" }, { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" | "GMT" }
         *
         * Example:
         * 6.  dateRange("JUN", "SEP") True from June to September in the current timezone. <br>
         * dateRange("OCT", "GMT") True in October in Greewnich Mean Time (GMT).
         */
        private static bool DateRange(string month1, string month2OrGmt)
        {
            if (month1 == null || month1.Length == 0 || month2OrGmt == null || month2OrGmt.Length == 0) {
                return false;
            }

	        string m1Str = month1.ToUpper();
	        string m2OrGmtStr = month2OrGmt.ToUpper();

	        if (!Regex.IsMatch(m1Str, MO) || (!Regex.IsMatch(m2OrGmtStr, MO) && m2OrGmtStr != GMT)) {
		        return false;
            }
	
	        // gmt case
	        if (m2OrGmtStr == GMT) {
		        // now in gmt
                DateTime now = DateTime.UtcNow;
		        // With "GMT" as the second argument, only the first month is tested, against the
		        // UTC month.
		        return (now.Month == StrToMonth(m1Str));
	        }
	
	        // local case
	        DateTime ts = DateTime.Now;
	        int m1E = StrToMonth(m1Str);
	        int m2E = StrToMonth(m2OrGmtStr);

	        // When the first month is not before the second, the range wraps over the new year.
	        // NOV to FEB is 11 to 2, which holds in months 11, 12, 1 and 2. Equal months make it
	        // true all year.
	        if (m1E >= m2E) {
                return (m1E <= ts.Month || ts.Month <= m2E);
            }

            return (m1E <= ts.Month) && (ts.Month <= m2E);
        }
                
        /**
         * 7. dateRange(<day1>, "<month1>", <day2|year2>, "<month2|gmt>")
         *     =>  { 1..31 }, { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" }, {1..31, 1900...}, { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" | "GMT" },
         *
         * Example:
         * dateRange(23, "FEB", 15, "MAR") True from February 23 to March 15 in the current time zone. <br>
         * dateRange(1, "JAN", 1997, "GMT") True on January 1, 1997, <i>should be specified in GMT</i>
         */
        private static bool DateRange(int day1, string month1, int day2OrYear, string month2OrGmt)
        {
            if (day1 > 31 || day1 <= 0 || day2OrYear <= 0 || (day2OrYear > 31 && day2OrYear < 1900) ||
                month1 == null || month1.Length == 0 || month2OrGmt == null || month2OrGmt.Length == 0) {
                return false;
            }
            
	        string m1Str = month1.ToUpper();
	        string m2OrGmtStr = month2OrGmt.ToUpper();

            // The fourth argument decides what the third means. A month means the third is a day,
            // and "GMT" means it is a year. Any other combination is rejected.
            if (!Regex.IsMatch(m1Str, MO) || (!Regex.IsMatch(m2OrGmtStr, MO) && m2OrGmtStr != GMT) ||
                (day2OrYear < 1900 && m2OrGmtStr == GMT) ||
                (day2OrYear > 31 && m2OrGmtStr != GMT)) {
                return false;
            }

	        int m1E = StrToMonth(m1Str);

	        // in the day case
	        if (day2OrYear <= 31) {
		        DateTime now = DateTime.Now;

		        // DaysInMonth guards the DateTime constructor, which throws for dates such as 30
		        // FEB. Those dates return false instead.
		        if (day1 > DateTime.DaysInMonth(now.Year, m1E)) {
			        return false;
                }

		        // Both ends of the range are taken in the current year. A range whose end month
		        // comes before its start month, such as 1 DEC to 15 JAN, never holds.
		        DateTime ts1 = new DateTime(now.Year, m1E, day1);
                
		        int m2E = StrToMonth(m2OrGmtStr);

		        if (day2OrYear > DateTime.DaysInMonth(now.Year, m2E)) {
			        return false;
                }

		        DateTime ts2 = new DateTime(now.Year, m2E, day2OrYear);
		        // Both ends fall at midnight, and the end is exclusive. So 23 FEB to 15 MAR is
		        // true from 23 Feb 00:00 up to, but not including, 15 Mar 00:00.
		        return (ts1 <= now && now < ts2);
	        }
	
	        // in the year case
	        DateTime gmt = DateTime.UtcNow;
	        // In the GMT form, the range is the single given day of the given year, checked
	        // against UTC.
	        return (gmt.Year == day2OrYear) && (gmt.Month == m1E) && (gmt.Day == day1);
        }


        /**
         * 8. dateRange(<month1>, <year1>, <month2>, <year2>)
         *     { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" }, { 1900... }, { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" }, { 1900... }
         *
         * Example:
         * dateRange("JAN", 1995, "DEC", 1997) True starting in January of 1995 through December of 1997
         */
        private static bool DateRange(string month1, int year1, string month2, int year2)
        {
            if (year1 < 1900 || year2 < 1900 || month1 == null || month1.Length == 0 ||
                month2 == null || month2.Length == 0) {
                return false;
            }
                            
	        string m1Str = month1.ToUpper();
	        string m2Str = month2.ToUpper();
	
	        if (!Regex.IsMatch(m1Str, MO) || !Regex.IsMatch(m2Str, MO)) {
		        return false;
            }

            DateTime now = DateTime.Now;
            int m1E = StrToMonth(m1Str);
            int m2E = StrToMonth(m2Str);
	        // The range runs from the first instant of month1 in year1 to the last millisecond of
	        // month2 in year2. For example, JAN 1995 to DEC 1997 covers 1 Jan 1995 00:00 through
	        // 31 Dec 1997 23:59:59.999.
	        DateTime ts1 = new DateTime(year1, m1E, 1);
            DateTime ts2 = new DateTime(year2, m2E, DateTime.DaysInMonth(year2, m2E), 23, 59, 59, 999);
	        return (ts1 <= now && now <= ts2);
        }

        
        /**
         * 9. dateRange(<day1>, <month1>, <year1>, <day2>, <month2>, <year2>)
         *     { 1..31 }, { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" }, { 1900... }, { 1..31 }, { "JAN, "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" }, { 1900... }
         *
         * Example:
         * dateRange(23, "FEB", 1997, 15, "MAR", 1997) True from February 23, 1997 to March 15, 1997.
         */
        private static bool DateRange(int day1, string month1, int year1, int day2, string month2, int year2)
        {
            if (year1 < 1900 || year2 < 1900 || day1 > 31 || day1 <= 0 || day2 > 31 || day2 <= 0 ||
                month1 == null || month1.Length == 0 || month2 == null || month2.Length == 0) {
                return false;
            }

            string m1Str = month1.ToUpper();
            string m2Str = month2.ToUpper();

            if (!Regex.IsMatch(m1Str, MO) || !Regex.IsMatch(m2Str, MO)) {
                return false;
            }

            int m1E = StrToMonth(m1Str);

            // Days are checked against the real length of their month and year. For example, 29
            // FEB passes only in a leap year, so the DateTime constructor never throws.
            if (day1 > DateTime.DaysInMonth(year1, m1E)) {
                return false;
            }

            int m2E = StrToMonth(m2Str);

            if (day2 > DateTime.DaysInMonth(year2, m2E)) {
                return false;
            }
            
            DateTime now = DateTime.Now;
            DateTime ts1 = new DateTime(year1, m1E, day1);
            // The end is pushed to 23:59:59.999, so the whole of the final day is included. This
            // differs from the four-argument day form, where the end day is excluded.
            DateTime ts2 = new DateTime(year2, m2E, day2, 23, 59, 59, 999);
            return (ts1 <= now && now <= ts2);
        }

        private static bool DateRange(int dayOrYear1, int dayOrYear2, string gmt)
        {
            if ((dayOrYear1 <= 0 || (dayOrYear1 > 31 && dayOrYear1 < 1900)) ||
                (dayOrYear2 <= 0 || (dayOrYear2 > 31 && dayOrYear2 < 1900)) ||
                (dayOrYear1 <= 31) ^ (dayOrYear2 <= 31) || gmt == null || gmt.Length == 0 || gmt != GMT) {
                return false;
            }

	        // get GMT time
	        DateTime ts = DateTime.UtcNow;

	        // the day case
	        if (dayOrYear1 <= 31) {
		        return (dayOrYear1 <= ts.Day) && (ts.Day <= dayOrYear2);
            }

	        // the year case
	        return (dayOrYear1 <= ts.Year) && (ts.Year <= dayOrYear2);
        }


        private static bool DateRange(string month1, string month2, string gmt)
        {
	        if (month1 == null || month1.Length == 0 || month2 == null || month2.Length == 0 ||
                gmt == null || gmt.Length == 0 || gmt != GMT) {
		            return false;
            }
	
	        string m1Str = month1.ToUpper();
	        string m2Str = month2.ToUpper();

	        if (!Regex.IsMatch(m1Str, MO) || !Regex.IsMatch(m2Str, MO)) {
		        return false;
            }

	        DateTime now = DateTime.UtcNow;
	        int m1E = StrToMonth(m1Str);
	        int m2E = StrToMonth(m2Str);

	        // This is the same wrap rule as the local month range, applied to the UTC month.
	        if (m1E >= m2E) {
                return (m1E <= now.Month || now.Month <= m2E);
            }

            return (m1E <= now.Month) && (now.Month <= m2E);
        }


        private static bool DateRange(int day1, string month1, int day2, string month2, string gmt)
        {
	        if (day1 > 31 || day1 <= 0 || day2 > 31 || day2 <= 0 ||
                month1 == null || month1.Length == 0 || month2 == null || month2.Length == 0 ||
                gmt == null || gmt.Length == 0 || gmt != GMT) {
                return false;
            }
	
	        string m1Str = month1.ToUpper();
	        string m2Str = month2.ToUpper();

	        if (!Regex.IsMatch(m1Str, MO) || !Regex.IsMatch(m2Str, MO)) {
                return false;
            }

	        DateTime gmtTime = DateTime.UtcNow;
	        int m1E = StrToMonth(m1Str);

	        if (day1 > DateTime.DaysInMonth(gmtTime.Year, m1E)) {
                return false;
            }

            DateTime ts1 = new DateTime(gmtTime.Year, m1E, day1);

	        int m2E = StrToMonth(m2Str);

	        if (day2 > DateTime.DaysInMonth(gmtTime.Year, m2E)) {
                return false;
            }

	        // Here too both ends fall at midnight of the current UTC year, and the end day is
	        // excluded.
	        DateTime ts2 = new DateTime(gmtTime.Year, m2E, day2);
            return (ts1 <= gmtTime && gmtTime < ts2);
        }


        private static bool DateRange(string month1, int year1, string month2, int year2, string gmt)
        {
	        if (year1 < 1900 || year2 < 1900 ||
                month1 == null || month1.Length == 0 || month2 == null || month2.Length == 0 ||
                gmt == null || gmt.Length == 0 || gmt != GMT) {
                return false;
            }

	        string m1Str = month1.ToUpper();
	        string m2Str = month2.ToUpper();

	        if (!Regex.IsMatch(m1Str, MO) || !Regex.IsMatch(m2Str, MO)) {
                return false;
            }

	        DateTime gmtTime = DateTime.UtcNow;
	        int m1E = StrToMonth(m1Str);
	        int m2E = StrToMonth(m2Str);

	        // The range runs from the start of month1 to the last millisecond of month2, compared
	        // against UTC now.
	        DateTime ts1 = new DateTime(year1, m1E, 1);
            DateTime ts2 = new DateTime(year2, m2E, DateTime.DaysInMonth(year2, m2E), 23, 59, 59, 999);
            return (ts1 <= gmtTime && gmtTime <= ts2);
        }


        private static bool DateRange(int day1, string month1, int year1, int day2, string month2, int year2, string gmt)
        {
	        if (year1 < 1900 || year2 < 1900 || day1 > 31 || day1 <= 0 || day2 > 31 || day2 <= 0 ||
		        month1 == null || month1.Length == 0 || month2 == null || month2.Length == 0 ||
                gmt == null || gmt.Length == 0 || gmt != GMT) {
                return false;
            }
            
	        string m1Str = month1.ToUpper();
	        string m2Str = month2.ToUpper();

	        if (!Regex.IsMatch(m1Str, MO) || !Regex.IsMatch(m2Str, MO)) {
                return false;
            }

	        int m1E = StrToMonth(m1Str);

	        if (day1 > DateTime.DaysInMonth(year1, m1E)) {
                return false;
            }

	        int m2E = StrToMonth(m2Str);

	        if (day2 > DateTime.DaysInMonth(year2, m2E)) {
                return false;
            }

	        DateTime gmtTime = DateTime.UtcNow;
	        // The range runs from midnight of the first date to 23:59:59.999 of the second,
	        // compared against UTC now.
	        DateTime ts1 = new DateTime(year1, m1E, day1);
            DateTime ts2 = new DateTime(year2, m2E, day2, 23, 59, 59, 999);
	        return (ts1 <= gmtTime && gmtTime <= ts2);
        }

        public static bool TimeRange(params object[] plist)
        {
            switch (plist.Length)
            {
                case 1:
                    // Only int hours are accepted. A single string argument gives false.
                    if (plist[0] is int)
                    {
                        return TimeRange((int)plist[0]);
                    }
                    break;
                case 2:
                    if (plist[0] is int && plist[1] is string)
                    {
                        return TimeRange((int)plist[0], (string)plist[1]);
                    }
                    else if (plist[0] is int && plist[1] is int)
                    {
                        return TimeRange((int)plist[0], (int)plist[1]);
                    }
                    break;
                case 3:
                    if (plist[0] is int && plist[1] is int && plist[2] is string)
                    {
                        return TimeRange((int)plist[0], (int)plist[1], (string)plist[2]);
                    }
                    else if (plist[0] is int && plist[1] is int && plist[2] is int)
                    {
                        return false;
                    }
                    break;
                case 4:
                    if (plist[0] is int && plist[1] is int && plist[2] is int && plist[3] is string)
                    {
                        return false;
                    }
                    else if (plist[0] is int && plist[1] is int && plist[2] is int && plist[3] is int)
                    {
                        return TimeRange((int)plist[0], (int)plist[1], (int)plist[2], (int)plist[3]);
                    }
                    break;
                case 5:
                    if (plist[0] is int && plist[1] is int && plist[2] is int && plist[3] is int && plist[4] is string)
                    {
                        return TimeRange((int)plist[0], (int)plist[1], (int)plist[2], (int)plist[3], (string)plist[4]);
                    }
                    else if (plist[0] is int && plist[1] is int && plist[2] is int && plist[3] is int && plist[4] is int)
                    {
                        return false;
                    }
                    break;
                case 6:
                    if (plist[0] is int && plist[1] is int && plist[2] is int && plist[3] is int && plist[4] is int && plist[5] is string)
                    {
                        return false;
                    }
                    else if (plist[0] is int && plist[1] is int && plist[2] is int && plist[3] is int && plist[4] is int && plist[5] is int)
                    {
                        return TimeRange((int)plist[0], (int)plist[1], (int)plist[2], (int)plist[3], (int)plist[4], (int)plist[5]);
                    }
                    break;
                case 7:
                    if (plist[0] is int && plist[1] is int && plist[2] is int && plist[3] is int && plist[4] is int && plist[5] is int && plist[6] is string)
                    {
                        return TimeRange((int)plist[0], (int)plist[1], (int)plist[2], (int)plist[3], (int)plist[4], (int)plist[5], (string)plist[6]);
                    }
                    break;
            }
            return false;
        }

        /**
         * Validate the following function calls:
         *
         * 1. timeRange(<hour>) => { 0 - 23 }, 
         *
         * Example: 
         * timeRange(12) True between noon and 1pm.
         */
        private static bool TimeRange(int hour)
        {
	        if (hour < 0 || hour > 23) {
		        return false;
            }

            return (DateTime.Now.Hour == hour);
        }

        /**
         * 2. timeRange(<hour1>, <hour2>) => { 0 - 23 }, { 0 - 23 } 
         *
         * Example: 
         * timeRange(8, 17) True from 8am to 5pm local time.
         */
        private static bool TimeRange(int hour1, int hour2)
        {
	        if (hour1 < 0 || hour1 > 23 || hour2 < 0 || hour2 > 23) {
		        return false;
            }

	        DateTime now = DateTime.Now;
            // The hour range does not wrap. (22, 2) is never true, because no hour is both >= 22
            // and <= 2.
            return (hour1 <= now.Hour && now.Hour <= hour2);
        }

        /**
         * 3. timeRange(<hour1>, <min1>, <hour2>, <min2>) => { 0 - 23 }, { 0 - 59 }, { 0 - 23 }, { 0 - 59 }
         *
         * Example: 
         * timeRange(8, 30, 17, 0) True from 8:30am to 5:00pm local time.
         */
        private static bool TimeRange(int hour1, int min1, int hour2, int min2)
        {
	        if (hour1 < 0 || hour1 > 23 || hour2 < 0 || hour2 > 23 ||
		        min1 < 0 || min1 > 59 || min2 < 0 || min2 > 59) {
                return false;
            }

            DateTime now = DateTime.Now;
            // Both bounds are built on today's date, so a range that crosses midnight never holds.
            DateTime ts1 = new DateTime(now.Year, now.Month, now.Day, hour1, min1, 0);
            // The end keeps its whole minute: seconds 59 and milliseconds 999 are added. So (8,
            // 30, 17, 0) is still true at 17:00:59.999.
            DateTime ts2 = new DateTime(now.Year, now.Month, now.Day, hour2, min2, 59, 999);
            return (ts1 <= now && now <= ts2);
        }

        /**
         * 4. timeRange(<hour1>, <min1>, <sec1>, <hour2>, <min2>, <sec2>)
         *         { 0 - 23 }, { 0 - 59 }, { 0 - 59 }, { 0 - 23 }, { 0 - 59 }, { 0 - 59 }, 
         *
         * Example:
         * timeRange(10,30,0,11,30,0) True between 10:30:00 and 11:30:00 am. 
         */
        private static bool TimeRange(int hour1, int min1, int sec1, int hour2, int min2, int sec2)
        {
	        if (hour1 < 0 || hour1 > 23 || hour2 < 0 || hour2 > 23 ||
		        min1 < 0 || min1 > 59 || min2 < 0 || min2 > 59 ||
		        sec1 < 0 || sec1 > 59 || sec2 < 0 || sec2 > 59) {
                return false;
            }

            DateTime now = DateTime.Now;
	        DateTime ts1 = new DateTime(now.Year, now.Month, now.Day, hour1, min1, sec1);
            // The end second is kept whole by adding 999 ms. So (10, 30, 0, 11, 30, 0) includes
            // 11:30:00.999.
            DateTime ts2 = new DateTime(now.Year, now.Month, now.Day, hour2, min2, sec2, 999);
	        return (ts1 <= now && now <= ts2);
        }

        /**
         * 5timeRange(<hour>, "gmt") => { 0 - 23 },
         *
         * Example:
         * 5. timeRange(12, "GMT") True any time between noon and 1pm Greenwich Mean Time
         */
        private static bool TimeRange(int hour, string gmt)
        {
	        if (hour < 0 || hour > 23 || 
		        gmt == null || gmt.Length == 0 || gmt != GMT) {
                return false;
            }

            return (DateTime.UtcNow.Hour == hour);
        }

        /**
         * 6. timeRange(<hour1>, <hour2>, "gmt") => { 0 - 23 }, { 0 - 23 }
         *
         * Example:
         * 6. timeRange(8, 17, "GMT") True from 8am to 5pm Greenwich Mean Time (GMT)
         */
        private static bool TimeRange(int hour1, int hour2, string gmt)
        {
	        if (hour1 < 0 || hour1 > 23 || hour2 < 0 || hour2 > 23 ||
		        gmt == null || gmt.Length == 0 || gmt != GMT) {
                return false;
            }

            DateTime now = DateTime.UtcNow;
            return (hour1 <= now.Hour && now.Hour <= hour2);
        }

        /**
         * 7. timeRange(<hour1>, <min1>, <hour2>, <min2>, "gmt") => { 0 - 23 }, { 0 - 59 }, { 0 - 23 }, { 0 - 59 }
         *
         * Example:
         * timeRange(8, 30, 17, 0, "GMT") True from 8:30am to 5:00pm Greenwich Mean Time (GMT)
         */
        private static bool TimeRange(int hour1, int min1, int hour2, int min2, string gmt)
        {
	        if (hour1 < 0 || hour1 > 23 || hour2 < 0 || hour2 > 23 ||
		        min1 < 0 || min1 > 59 || min2 < 0 || min2 > 59 ||
		        gmt == null || gmt.Length == 0 || gmt != GMT) {
                return false;
            }

	        DateTime now = DateTime.UtcNow;
            // This is the same whole-minute end as the local form, with both bounds on today's UTC
            // date.
            DateTime ts1 = new DateTime(now.Year, now.Month, now.Day, hour1, min1, 0);
            DateTime ts2 = new DateTime(now.Year, now.Month, now.Day, hour2, min2, 59, 999);
	        return (ts1 <= now && now <= ts2);
        }

        /**
         * 8. timeRange(<hour1>, <min1>, <sec1>, <hour2>, <min2>, <sec2>, "gmt")
         *        { 0 - 23 }, { 0 - 59 }, { 0 - 59 }, { 0 - 23 }, { 0 - 59 }, { 0 - 59 }
         *
         * Example:
         * 8. timeRange(10,30,0,11,30,0, "GMT") True between 10:30:00 and 11:30:00 am - "GMT" must be specified.
         */
        private static bool TimeRange(int hour1, int min1, int sec1, int hour2, int min2, int sec2, string gmt)
        {
	        if (hour1 < 0 || hour1 > 23 || hour2 < 0 || hour2 > 23 ||
		        min1 < 0 || min1 > 59 || min2 < 0 || min2 > 59 ||
		        sec1 < 0 || sec1 > 59 || sec2 < 0 || sec2 > 59 ||
		        gmt == null || gmt.Length == 0 || gmt != GMT) {
                return false;
            }

	        DateTime now = DateTime.UtcNow;
	        // Both bounds are built on the current UTC date, and the end second is kept whole with
	        // 999 ms.
	        DateTime ts1 = new DateTime(now.Year, now.Month, now.Day, hour1, min1, sec1);
            DateTime ts2 = new DateTime(now.Year, now.Month, now.Day, hour2, min2, sec2, 999);
	        return (ts1 <= now && now <= ts2);
        }

        #endregion

        #endregion


        # region Private Methods

        /// <summary>
        /// Maps a three-letter uppercase code to a DayOfWeek. Callers uppercase the input and check
        /// it against WD first.
        /// </summary>
        private static DayOfWeek StrToDayOfWeek(string wd)
        {
            switch (wd)
            {
                case "SUN":
                    return DayOfWeek.Sunday;
                case "MON":
                    return DayOfWeek.Monday;
                case "TUE":
                    return DayOfWeek.Tuesday;
                case "WED":
                    return DayOfWeek.Wednesday;
                case "THU":
                    return DayOfWeek.Thursday;
                case "FRI":
                    return DayOfWeek.Friday;
                case "SAT":
                    return DayOfWeek.Saturday;
            }
            // Any other string falls back to Sunday.
            return DayOfWeek.Sunday;
        }

        /// <summary>
        /// Maps a three-letter uppercase month code to a month number from 1 to 12.
        /// </summary>
        private static int StrToMonth(string month)
        {
            switch (month)
            {
                case "JAN":
                    return 1;
                case "FEB":
                    return 2;
                case "MAR":
                    return 3;
                case "APR":
                    return 4;
                case "MAY":
                    return 5;
                case "JUN":
                    return 6;
                case "JUL":
                    return 7;
                case "AUG":
                    return 8;
                case "SEP":
                    return 9;
                case "OCT":
                    return 10;
                case "NOV":
                    return 11;
                case "DEC":
                    return 12;
            }
            // Any other string falls back to 12.
            return 12;
        }

        #endregion
    }
}
