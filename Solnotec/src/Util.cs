using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Solnotec.IOutlook;

namespace Solnotec
{
	/// <summary>
	/// Static helpers shared by the whole application: row checks, exception texts, RTF and TSV
	/// conversions, array and enum look-ups, file-name escaping and small UI helpers.
	/// </summary>
	public static class Util
	{
		#region Regular expressions
		private const string Label = @"[A-Za-z0-9](?:[A-Za-z0-9\-]*[A-Za-z0-9])?";
		public const string RexEMail = @"^[A-Za-z0-9._%+'\-]+@[A-Za-z0-9\-]+(?:\.[A-Za-z0-9\-]+)+$";
		/// <summary>2 to 32 characters, no commas or semicolons.</summary>
		public const string RexAlias = @"^[^,;]{2,32}$";
		public const string RexName = @"^(?=.*\S)[^,;<>""]{1,100}$";
		public const string RexUrl = @"^(?:https?|ftp|file)://\S+$";
		/// <summary>A host name or a dotted address.</summary>
		public const string RexIpAddress = "^" + Label + @"(?:\." + Label + ")*$";
		private const string Octet = @"(?:25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)";
		public const string RexNumericIpAddress = "^" + Octet + @"(?:\." + Octet + "){3}$";
		public const string RexIpPort = @"^(?:[0-9]{1,4}|[1-5][0-9]{4}|6[0-4][0-9]{3}|65[0-4][0-9]{2}|655[0-2][0-9]|6553[0-5])$";
		/// <summary>A plain host name, without dots.</summary>
		public const string RexDnsIpAddress4 = "^" + Label + "$";
		public const string RexDomainDnsIpAddress = RexIpAddress;
		public const string RexSubDomainOrHostDnsIpAddress = RexIpAddress;
		#endregion

		/// <summary>Older names of Controller.Statuses and Controller.Roles values.</summary>
		public enum Statuses { COMPLETED = (int)Controller.Statuses.Completed, CANCELED = (int)Controller.Statuses.Canceled }
		public enum Roles { ASSIGNER = (int)Controller.Roles.Requestor }

		public delegate bool ActionWithControlHandler(ContainerControl container, Control control, object param);

		#region Rows and exceptions
		/// <summary>True for a row that exists and is neither deleted nor detached.</summary>
		public static bool IsRowThere(DataRow row)
		{
			return row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached;
		}

		/// <summary>Type, message and stack of the exception and of each inner one.</summary>
		public static string GetAllExceptionMessages(Exception exception)
		{
			return GetAllExceptionMessages(exception, true);
		}

		public static string GetAllExceptionMessages(Exception exception, bool withStackTraces)
		{
			StringBuilder sb = new StringBuilder();
			for (Exception e = exception; e != null; e = e.InnerException)
			{
				if (e != exception) sb.Append("---- Inner exception ----\r\n");
				sb.AppendFormat("{0}: {1}\r\n", e.GetType().FullName, e.Message);
				if (withStackTraces) sb.Append(e.StackTrace).Append("\r\n");
			}
			return sb.ToString();
		}

		public static Exception GetInnermostException(Exception e)
		{
			while (e != null && e.InnerException != null) e = e.InnerException;
			return e;
		}

		public static string StackDump()
		{
			return new StackTrace(1, true).ToString();
		}

		public static object DBNullIfEmpty(string value)
		{
			return (value == null || value.Length == 0) ? (object)DBNull.Value : value;
		}

		/// <summary>Both null (or DBNull), or both the same date.</summary>
		public static bool NullableDatesEqual(object a, object b)
		{
			bool aNull = a == null || a == DBNull.Value, bNull = b == null || b == DBNull.Value;
			if (aNull || bNull) return aNull && bNull;
			return (DateTime)a == (DateTime)b;
		}

		public static Array FindRowsByDataViewParams(DataView view, object[] keys, Type rowType)
		{
			DataRowView[] found = view.FindRows(keys);
			Array rows = Array.CreateInstance(rowType, found.Length);
			for (int i = 0; i < found.Length; i++) rows.SetValue(found[i].Row, i);
			return rows;
		}

		public static DataRow FindRowByDataViewParams(DataView view, object[] keys)
		{
			int index = view.Find(keys);
			return index < 0 ? null : view[index].Row;
		}
		#endregion

		#region Arrays and enums
		/// <summary>Index of the first element equal to value, or -1.</summary>
		public static int ArrayFind(IList list, object value)
		{
			return list == null ? -1 : list.IndexOf(value);
		}

		public static int ArrayFindCaseInsensitive(string[] array, string value)
		{
			for (int i = 0; array != null && i < array.Length; i++)
				if (string.Compare(array[i], value, true, CultureInfo.InvariantCulture) == 0) return i;
			return -1;
		}

		public static bool ArrayContains(IList list, object value)
		{
			return ArrayFind(list, value) != -1;
		}

		/// <summary>
		/// The member of enumType named by value's text (any enum value of the same name, or the
		/// name itself), or whose number it holds; null when none matches.
		/// </summary>
		public static object EnumFind(Type enumType, object value)
		{
			if (value == null || value == DBNull.Value) return null;
			string text = value.ToString().Trim();
			foreach (string name in Enum.GetNames(enumType))
				if (name == text) return Enum.Parse(enumType, name);
			long number;
			if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
			{
				object member = Enum.ToObject(enumType, number);
				if (Enum.IsDefined(enumType, member)) return member;
			}
			return null;
		}
		#endregion

		#region Strings
		/// <summary>"1 attachment", "2 attachments".</summary>
		public static string SingularPlural(int count, string singular)
		{
			return SingularPlural(count, singular, singular + "s");
		}

		/// <summary>"1 link to an activity", "0 links to activities".</summary>
		public static string SingularPlural(int count, string singular, string plural)
		{
			return count + " " + (count == 1 ? singular : plural);
		}

		/// <summary>zero as given for 0, else the count and the singular or plural.</summary>
		public static string SingularPlural(int count, string zero, string singular, string plural)
		{
			return count == 0 ? zero : SingularPlural(count, singular, plural);
		}

		public static string TruncateString(string value, int maxLength)
		{
			if (value == null || maxLength < 0 || value.Length <= maxLength) return value;
			return value.Substring(0, maxLength);
		}

		public static string MakeContactsList(Controller.InheritedContact[] contacts)
		{
			string[] names = new string[contacts.Length];
			for (int i = 0; i < contacts.Length; i++) names[i] = contacts[i].DisplayAs;
			return string.Join(", ", names);
		}

		/// <summary>Doubles the quotes, for string literals in DataTable.Select filters.</summary>
		public static string EscapeStringForDS(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// A TSV cell. Single-line: line breaks and tabs become spaces. Multi-line: line breaks are
		/// kept. A cell holding a quote, tab or line break is quoted, its quotes doubled.
		/// </summary>
		public static string EscapeStringForTSV(string value, bool multiLine)
		{
			if (value == null) return "";
			if (!multiLine) value = value.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
			if (value.IndexOfAny(new char[] { '"', '\t', '\r', '\n' }) < 0) return value;
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Splits tab-separated lines into string[] rows, each led by prefixCells; quoted cells may
		/// hold tabs, line breaks and doubled quotes. A blank line gives a null row.
		/// </summary>
		public static ArrayList ParseTSV(string data, string[] prefixCells)
		{
			ArrayList rows = new ArrayList();
			ArrayList cells = new ArrayList();
			StringBuilder cell = new StringBuilder();
			bool quoted = false, cellStart = true, any = false;
			data = data.Replace("\r\n", "\n").Replace('\r', '\n');
			for (int i = 0; i <= data.Length; i++)
			{
				char c = i < data.Length ? data[i] : '\n';
				if (quoted && i < data.Length)
				{
					if (c != '"') cell.Append(c);
					else if (i + 1 < data.Length && data[i + 1] == '"') { cell.Append('"'); i++; }
					else quoted = false;
					continue;
				}
				if (c == '\t' || c == '\n')
				{
					string text = cell.ToString();
					cells.Add(text);
					any |= text.Trim().Length > 0;
					cell.Length = 0;
					cellStart = true;
					if (c == '\n')
					{
						if (!any) rows.Add(null);
						else
						{
							string[] row = new string[prefixCells.Length + cells.Count];
							prefixCells.CopyTo(row, 0);
							cells.CopyTo(row, prefixCells.Length);
							rows.Add(row);
						}
						cells.Clear();
						any = false;
					}
				}
				else if (c == '"' && cellStart) { quoted = true; cellStart = false; }
				else { cell.Append(c); cellStart = false; }
			}
			return rows;
		}

		/// <summary>A column value as Communicator writes it to messages.</summary>
		public static string ToXmlString(object value)
		{
			if (value == null || value == DBNull.Value) return "";
			if (value is DateTime) return XmlConvert.ToString((DateTime)value);
			return value.ToString();
		}

		public static string FormatXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			StringWriter sw = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(sw);
			writer.Formatting = Formatting.Indented;
			doc.WriteTo(writer);
			writer.Flush();
			return sw.ToString();
		}

		private const string FileNameSpecials = "\\/:*?\"<>|%";

		/// <summary>Escapes characters not allowed in file names (and %) as %XX.</summary>
		public static string StringToFileName(string name)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in name)
				if (c < 32 || FileNameSpecials.IndexOf(c) >= 0) sb.AppendFormat("%{0:X2}", (int)c);
				else sb.Append(c);
			return sb.ToString();
		}

		public static string FileNameToString(string fileName)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < fileName.Length; i++)
			{
				int code;
				if (fileName[i] == '%' && i + 2 < fileName.Length
					&& int.TryParse(fileName.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
				{
					sb.Append((char)code);
					i += 2;
				}
				else sb.Append(fileName[i]);
			}
			return sb.ToString();
		}
		#endregion

		#region E-mail
		private const int SnippetLength = 1024;

		public static string EmailSnippet(MailItem email) { return EmailSnippet(email, SnippetLength); }
		public static string EmailSnippet(Email email) { return EmailSnippet(email, SnippetLength); }
		public static string EmailShortSnippet(MailItem email) { return EmailShortSnippet(email, SnippetLength); }
		public static string EmailShortSnippet(Email email) { return EmailShortSnippet(email, SnippetLength); }

		/// <summary>Sender, date, subject and the start of the body.</summary>
		public static string EmailSnippet(MailItem email, int maxLength)
		{
			return Snippet(email.SenderName, email.ReceivedTime, email.Subject, email.Body, maxLength);
		}

		public static string EmailSnippet(Email email, int maxLength)
		{
			return Snippet(email.SenderName, email.ReceivedTime, email.Subject, email.GetPlainTextBody(maxLength), maxLength);
		}

		/// <summary>"Subject (sender, date)".</summary>
		public static string EmailShortSnippet(MailItem email, int maxLength)
		{
			return TruncateString(string.Format("{0} ({1}, {2:g})", email.Subject, email.SenderName, email.ReceivedTime), maxLength);
		}

		public static string EmailShortSnippet(Email email, int maxLength)
		{
			return TruncateString(string.Format("{0} ({1}, {2:g})", email.Subject, email.SenderName, email.ReceivedTime), maxLength);
		}

		private static string Snippet(string sender, DateTime received, string subject, string body, int maxLength)
		{
			return TruncateString(string.Format("From: {0}\r\nReceived: {1:g}\r\nSubject: {2}\r\n\r\n{3}", sender, received, subject, body), maxLength);
		}

		/// <summary>
		/// The SMTP addresses the directory holds for an Exchange (legacyExchangeDN) address, the
		/// primary one first; none when there is no directory or no match.
		/// </summary>
		public static string[] ExchangeToSMTPAddress(string exchangeAddress)
		{
			ArrayList found = new ArrayList();
			try
			{
				string filter = "(legacyExchangeDN=" + exchangeAddress.Replace("\\", "\\5c").Replace("*", "\\2a")
					.Replace("(", "\\28").Replace(")", "\\29") + ")";
				using (DirectorySearcher searcher = new DirectorySearcher(filter, new string[] { "proxyAddresses" }))
				{
					SearchResult result = searcher.FindOne();
					if (result != null)
						foreach (object proxy in result.Properties["proxyAddresses"])
						{
							string address = proxy.ToString();
							if (address.StartsWith("SMTP:")) found.Insert(0, address.Substring(5));
							else if (address.StartsWith("smtp:")) found.Add(address.Substring(5));
						}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "Cannot resolve " + exchangeAddress + ": " + e.Message, "UTIL");
			}
			return (string[])found.ToArray(typeof(string));
		}
		#endregion

		#region RTF
		private const string RtfHeader = "{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\\viewkind4\\uc1\\pard\\f0\\fs17 ";
		private static readonly Encoding Ansi = Encoding.GetEncoding(1252);

		public static string TextToRtf(string text)
		{
			return TextToRtf(text, false);
		}

		/// <summary>
		/// Plain text as an RTF document. Characters outside ASCII are kept as Unicode when
		/// preserveUnicode is set; otherwise they go through the ANSI code page.
		/// </summary>
		public static string TextToRtf(string text, bool preserveUnicode)
		{
			return RtfHeader + EscapeRtf(text, preserveUnicode) + "\\par\r\n}";
		}

		private static string EscapeRtf(string text, bool preserveUnicode)
		{
			StringBuilder sb = new StringBuilder();
			if (text == null) return "";
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
				else if (c == '\r') { if (i + 1 >= text.Length || text[i + 1] != '\n') sb.Append("\\par\r\n"); }
				else if (c == '\n') sb.Append("\\par\r\n");
				else if (c == '\t') sb.Append("\\tab ");
				else if (c < 128) sb.Append(c);
				else if (preserveUnicode) sb.AppendFormat("\\u{0}?", (short)c);
				else sb.AppendFormat("\\'{0:x2}", Ansi.GetBytes(new char[] { c })[0]);
			}
			return sb.ToString();
		}

		private static readonly string[] SkippedDestinations = { "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "footer", "listtable", "listoverridetable", "rsidtbl", "generator", "themedata", "datastore", "latentstyles" };

		/// <summary>The text of an RTF document (plain text is returned as it is).</summary>
		public static string RtfToText(string rtf)
		{
			if (rtf == null) return "";
			if (!rtf.StartsWith("{\\rtf")) return rtf;
			StringBuilder sb = new StringBuilder();
			Stack skips = new Stack();
			bool skip = false;
			int uc = 1, toSkip = 0;
			for (int i = 0; i < rtf.Length; i++)
			{
				char c = rtf[i];
				if (c == '{') { skips.Push(skip); continue; }
				if (c == '}') { if (skips.Count > 0) skip = (bool)skips.Pop(); continue; }
				if (c == '\r' || c == '\n') continue;
				if (c != '\\')
				{
					if (toSkip > 0) toSkip--;
					else if (!skip) sb.Append(c);
					continue;
				}
				if (++i >= rtf.Length) break;
				c = rtf[i];
				if (c == '\'')
				{
					if (i + 2 < rtf.Length)
					{
						byte b = byte.Parse(rtf.Substring(i + 1, 2), NumberStyles.HexNumber);
						if (toSkip > 0) toSkip--;
						else if (!skip) sb.Append(Ansi.GetString(new byte[] { b }));
					}
					i += 2;
					continue;
				}
				if (!char.IsLetter(c))
				{
					if (c == '*') skip = true;
					else if (!skip && toSkip == 0)
					{
						if (c == '~') sb.Append(' ');
						else if (c == '_') sb.Append('-');
						else if (c == '\\' || c == '{' || c == '}') sb.Append(c);
					}
					else if (toSkip > 0) toSkip--;
					continue;
				}
				int start = i;
				while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
				string word = rtf.Substring(start, i - start);
				int numStart = i;
				if (i < rtf.Length && rtf[i] == '-') i++;
				while (i < rtf.Length && char.IsDigit(rtf[i])) i++;
				string num = rtf.Substring(numStart, i - numStart);
				if (i >= rtf.Length || rtf[i] != ' ') i--;
				toSkip = 0;
				if (Array.IndexOf(SkippedDestinations, word) >= 0) skip = true;
				else if (word == "uc" && num.Length > 0) uc = int.Parse(num);
				else if (skip) continue;
				else if (word == "par" || word == "line") sb.Append('\n');
				else if (word == "tab") sb.Append('\t');
				else if (word == "u" && num.Length > 0)
				{
					sb.Append((char)(ushort)short.Parse(num));
					toSkip = uc;
				}
			}
			if (sb.Length > 0 && sb[sb.Length - 1] == '\n') sb.Length--;
			return sb.ToString();
		}

		/// <summary>
		/// Adds text at the end of the document's text, before its closing paragraph mark.
		/// </summary>
		public static string AppendTextToRtf(string rtf, string text)
		{
			if (rtf == null || !rtf.StartsWith("{\\rtf")) return TextToRtf((rtf == null ? "" : rtf) + text, true);
			int end = rtf.LastIndexOf('}');
			string body = rtf.Substring(0, end).TrimEnd();
			int at = end;
			if (body.EndsWith("\\par") && !body.EndsWith("\\\\par")) at = body.Length - 4;
			return rtf.Substring(0, at) + "{" + EscapeRtf(text, true) + "}" + rtf.Substring(at);
		}

		/// <summary>
		/// Cuts the RTF to at most maxLength characters at a token boundary and closes the groups
		/// still open there.
		/// </summary>
		public static string TruncateRtf(string rtf, int maxLength)
		{
			if (rtf == null || rtf.Length <= maxLength) return rtf;
			if (!rtf.StartsWith("{\\rtf")) return TruncateString(rtf, maxLength);
			int depth = 0, cut = 0, cutDepth = 0;
			for (int i = 0; i < rtf.Length; )
			{
				if (i + depth <= maxLength && depth > 0) { cut = i; cutDepth = depth; }
				if (i > maxLength) break;
				char c = rtf[i];
				if (c == '{') { depth++; i++; }
				else if (c == '}') { depth--; i++; }
				else if (c != '\\') i++;
				else if (i + 1 < rtf.Length && rtf[i + 1] == '\'') i += 4;
				else if (i + 1 < rtf.Length && char.IsLetter(rtf[i + 1]))
				{
					i++;
					while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
					if (i < rtf.Length && rtf[i] == '-') i++;
					while (i < rtf.Length && char.IsDigit(rtf[i])) i++;
					if (i < rtf.Length && rtf[i] == ' ') i++;
				}
				else i += 2;
			}
			return rtf.Substring(0, cut) + new string('}', cutDepth);
		}
		#endregion

		#region Files and processes
		/// <summary>
		/// Starts the file, program or URL with the shell. On failure shows errorMessage with the
		/// reason under caption and returns null.
		/// </summary>
		public static Process StartProcess(string target, string errorMessage, string caption)
		{
			try
			{
				return Process.Start(target);
			}
			catch (Exception e)
			{
				MessageBox.Show(App.DialogParent, errorMessage + "\r\n\r\n" + e.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
		}

		/// <summary>
		/// When the file is longer than maxLength, keeps only its last maxLength/truncateFraction
		/// bytes.
		/// </summary>
		public static void CropFile(string fileName, long maxLength, int truncateFraction)
		{
			FileInfo info = new FileInfo(fileName);
			if (!info.Exists || info.Length <= maxLength) return;
			byte[] tail = new byte[maxLength / truncateFraction];
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
			{
				fs.Seek(-tail.Length, SeekOrigin.End);
				int read = 0;
				while (read < tail.Length) read += fs.Read(tail, read, tail.Length - read);
				fs.SetLength(0);
				fs.Write(tail, 0, tail.Length);
			}
		}

		[DllImport("kernel32.dll", EntryPoint = "GetLongPathNameW", CharSet = CharSet.Unicode)]
		private static extern int GetLongPathNameNative(string shortPath, StringBuilder longPath, int size);

		[DllImport("kernel32.dll")]
		private static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr min, IntPtr max);

		/// <summary>The long form of an 8.3 path; the path itself where there is none.</summary>
		public static string GetLongPathName(string path)
		{
			try
			{
				StringBuilder sb = new StringBuilder(1024);
				int length = GetLongPathNameNative(path, sb, sb.Capacity);
				if (length > 0 && length < sb.Capacity) return sb.ToString();
			}
			catch (Exception) {}   // no kernel32 here
			return path;
		}

		/// <summary>Asks Windows to trim the process working set.</summary>
		public static void ReduceWSSize()
		{
			try
			{
				SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
			}
			catch (Exception) {}   // no kernel32 here
		}

		/// <summary>
		/// Fills items with the names (unescaped, without extension) of the files in path that
		/// match pattern; returns the index of selectedName, or -1.
		/// </summary>
		public static int PopulateValueListWithFiles(ValueListItemsCollection items, string path, string pattern, string selectedName)
		{
			items.Clear();
			if (!Directory.Exists(path)) return -1;
			string[] files = Directory.GetFiles(path, pattern);
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			int selected = -1;
			foreach (string file in files)
			{
				string name = FileNameToString(Path.GetFileNameWithoutExtension(file));
				if (name == selectedName) selected = items.Count;
				items.Add(name, name);
			}
			return selected;
		}
		#endregion

		#region Controls
		/// <summary>
		/// Calls handler for each control inside control, depth first; a control for which the
		/// handler returns false is not descended into.
		/// </summary>
		public static void ForEachControl(ContainerControl container, Control control, ActionWithControlHandler handler, object param)
		{
			foreach (Control child in control.Controls)
				if (handler(container, child, param))
					ForEachControl(container, child, handler, param);
		}

		/// <summary>Raises validation on every enabled child; false when one fails.</summary>
		public static bool ValidateAllControls(ContainerControl container)
		{
			return container.ValidateChildren(ValidationConstraints.Enabled);
		}

		public static void EnableToolsInToolbar(UltraToolbar toolbar, bool enabled)
		{
			foreach (ToolBase tool in toolbar.Tools)
				tool.SharedProps.Enabled = enabled;
		}

		/// <summary>
		/// Fills items with the distinct non-empty values of the column, sorted, after an empty
		/// entry when includeEmpty is set.
		/// </summary>
		public static void CreateDistinctValueList(ValueListItemsCollection items, DataTable table, string columnName, bool includeEmpty)
		{
			ArrayList values = new ArrayList();
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted || row.IsNull(columnName)) continue;
				string value = row[columnName].ToString().Trim();
				if (value.Length > 0 && !values.Contains(value)) values.Add(value);
			}
			values.Sort(StringComparer.CurrentCultureIgnoreCase);
			items.Clear();
			if (includeEmpty) items.Add("", "");
			foreach (string value in values) items.Add(value, value);
		}

		/// <summary>The same, into the value list keyed by the column name (made if missing).</summary>
		public static void CreateDistinctValueList(ValueListsCollection valueLists, DataTable table, string columnName, bool includeEmpty)
		{
			ValueList list = valueLists.Exists(columnName) ? valueLists[columnName] : valueLists.Add(columnName);
			CreateDistinctValueList(list.ValueListItems, table, columnName, includeEmpty);
		}
		#endregion
	}
}
