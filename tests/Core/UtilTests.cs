/*
 * Checks the text helpers through round trips. Cells escaped for TSV export must parse back
 * through the importer, and plain text put into RTF must come back out, including after appending
 * and truncation.
 */
using System.Collections;
using Solnotec;
using Xunit;

namespace Tests.Core
{
	/// <summary>The text rules that spreadsheet import/export and notes rest on.</summary>
	public class UtilTests
	{
		[Fact]
		public void TsvCellsEscapedForExportParseBackAndBlankLinesGiveNoRow()
		{
			string[] cells = { "plain", "tab\there", "say \"hi\"", "two\r\nlines" };
			string line = string.Join("\t", System.Array.ConvertAll(cells, c => Util.EscapeStringForTSV(c, true)));
			// Every expected row starts with the given "True" cell, so ParseTSV puts that prefix
			// before each row's own cells. The blank line between rows comes back as a null entry.
			ArrayList rows = Util.ParseTSV(line + "\r\n\r\nnext", new string[] { "True" });
			// A CRLF inside a cell comes back as a bare "\n".
			Assert.Equal(new[] { "True", "plain", "tab\there", "say \"hi\"", "two\nlines" }, (string[])rows[0]);
			Assert.Null(rows[1]);
			Assert.Equal(new[] { "True", "next" }, (string[])rows[2]);
			// With false, a line break becomes a space instead of being kept.
			Assert.Equal("two lines", Util.EscapeStringForTSV("two\r\nlines", false));
		}

		[Fact]
		public void RtfKeepsTheTextItIsGivenAndTruncatesToALength()
		{
			string text = "Braces {} and \\ backslash, ünïcode ✓";
			string rtf = Util.TextToRtf(text, true);
			Assert.StartsWith("{\\rtf", rtf);
			Assert.Equal(text, Util.RtfToText(rtf).TrimEnd('\r', '\n'));
			Assert.Equal(text + "more", Util.RtfToText(Util.AppendTextToRtf(rtf, "more")).Replace("\r", "").Replace("\n", ""));
			// The limit is checked on the recovered text, not on the RTF length: 6 gives at most
			// six characters.
			Assert.True(Util.RtfToText(Util.TruncateRtf(rtf, 6)).TrimEnd('\r', '\n').Length <= 6);
		}
	}
}
