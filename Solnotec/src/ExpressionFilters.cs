/*
 * Turns filter settings into DataView row filter strings. Each filter keeps its settings in
 * fields, reports IsClear when it would filter nothing, and can store those settings in a
 * Hashtable of plain values and read them back. The two text filters share
 * TextExpressionFilter.BuildExpression. User text is escaped before it goes into a literal, and
 * dates and numbers are formatted in the invariant culture, so an expression reads the same under
 * any regional settings. A clear filter always returns an empty string.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Solnotec
{
	/// <summary>
	/// One named condition of an ExpressionFilterManager. GetExpression gives a DataView row
	/// filter expression ("" while clear); GetAsHashtable/SetFromHashtable store its settings.
	/// </summary>
	[Serializable]
	public abstract class ExpressionFilterBase
	{
		private string name;
		/// <summary>
		/// Starts true; each Set works it out again, and Clear sets it back to true.
		/// </summary>
		protected bool isClear = true;

		public string Name { get { return name; } }
		public bool IsClear { get { return isClear; } }

		protected ExpressionFilterBase(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Overrides call this first and then reset their own fields.
		/// </summary>
		public virtual void Clear()
		{
			isClear = true;
		}

		public abstract Hashtable GetAsHashtable();
		public abstract void SetFromHashtable(Hashtable hash);
		public abstract string GetExpression();

		/// <summary>A string literal for a LIKE pattern: quotes doubled, wildcards bracketed.</summary>
		protected static string EscapeLike(string text)
		{
			// Each wildcard or bracket is wrapped in brackets so it matches literally, and a
			// single quote is doubled so it cannot end the literal. Example: 50% off's becomes
			// 50[%] off''s.
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				if (c == '*' || c == '%' || c == '[' || c == ']') sb.Append('[').Append(c).Append(']');
				else if (c == '\'') sb.Append("''");
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}

	/// <summary>A filter on one column, named after it.</summary>
	[Serializable]
	public abstract class SingleColumnExpressionFilterBase : ExpressionFilterBase
	{
		protected string columnName;

		public string ColumnName { get { return columnName; } }

		/// <summary>
		/// The filter's name is the column name.
		/// </summary>
		protected SingleColumnExpressionFilterBase(string columnName) : base(columnName)
		{
			this.columnName = columnName;
		}
	}

	/// <summary>
	/// A date range on one column: on or before the "before" date and on or after the "after"
	/// date, each given either as an absolute date or as a date relative to today. Ever on either
	/// side with no other bound asks only for a non-blank date.
	/// </summary>
	[Serializable]
	public class DateExpressionFilter : SingleColumnExpressionFilterBase
	{
		/// <summary>
		/// None means the absolute date on that side is used; Ever means that side has no date
		/// bound; the rest are counted from today. Today has no case of its own in
		/// ResolveRelativeDate and falls to the default.
		/// </summary>
		public enum RelativeDates
		{
			None,
			Ever,
			Today,
			Yesterday,
			PastTwoDays,
			PastWeek,
			OneDay,
			TwoDays,
			ThreeDays,
			OneWeek,
			TwoWeeks,
			OneMonth
		}

		/// <summary>Indexed by (int) RelativeDates.</summary>
		public static readonly string[] RelativeDatesDescriptions = new string[]
		{
			"(none)", "Ever", "Today", "Yesterday", "Two days ago", "One week ago",
			"Tomorrow", "In two days", "In three days", "In one week", "In two weeks", "In one month"
		};

		/// <summary>
		/// None and Ever also fall to the default and return today, although Bound never passes
		/// them here. AddMonths keeps the day of the month where it can and otherwise uses the
		/// month's last day, so from the 31st, when the next month has 30 days, OneMonth gives the
		/// 30th.
		/// </summary>
		public static DateTime ResolveRelativeDate(RelativeDates relativeDate)
		{
			DateTime today = DateTime.Today;
			switch (relativeDate)
			{
				case RelativeDates.Yesterday: return today.AddDays(-1);
				case RelativeDates.PastTwoDays: return today.AddDays(-2);
				case RelativeDates.PastWeek: return today.AddDays(-7);
				case RelativeDates.OneDay: return today.AddDays(1);
				case RelativeDates.TwoDays: return today.AddDays(2);
				case RelativeDates.ThreeDays: return today.AddDays(3);
				case RelativeDates.OneWeek: return today.AddDays(7);
				case RelativeDates.TwoWeeks: return today.AddDays(14);
				case RelativeDates.OneMonth: return today.AddMonths(1);
				default: return today;
			}
		}

		/// <summary>
		/// DBNull marks a side with no absolute date, which is why these fields are object rather
		/// than DateTime.
		/// </summary>
		private object dateBefore = DBNull.Value;
		private RelativeDates relativeDateBefore;
		private object dateAfter = DBNull.Value;
		private RelativeDates relativeDateAfter;

		public object DateBefore { get { return dateBefore; } }
		public RelativeDates RelativeDateBefore { get { return relativeDateBefore; } }
		public object DateAfter { get { return dateAfter; } }
		public RelativeDates RelativeDateAfter { get { return relativeDateAfter; } }

		public DateExpressionFilter(string columnName) : base(columnName)
		{
			Clear();
		}

		/// <summary>Absolute dates are DateTime or DBNull; a relative date other than None wins over them.</summary>
		public void Set(object dateBefore, RelativeDates relativeDateBefore, object dateAfter, RelativeDates relativeDateAfter)
		{
			// Anything that is not a DateTime, null included, is stored as DBNull.
			this.dateBefore = dateBefore is DateTime ? dateBefore : DBNull.Value;
			this.relativeDateBefore = relativeDateBefore;
			this.dateAfter = dateAfter is DateTime ? dateAfter : DBNull.Value;
			this.relativeDateAfter = relativeDateAfter;
			// A side set to Ever gives no bound but still counts as a setting, so a filter with
			// only Ever set is not clear and asks for a non-blank date.
			isClear = Bound(this.dateBefore, relativeDateBefore) == null && Bound(this.dateAfter, relativeDateAfter) == null
				&& relativeDateBefore != RelativeDates.Ever && relativeDateAfter != RelativeDates.Ever;
		}

		public override void Clear()
		{
			base.Clear();
			dateBefore = DBNull.Value;
			dateAfter = DBNull.Value;
			relativeDateBefore = RelativeDates.None;
			relativeDateAfter = RelativeDates.None;
		}

		private static object Bound(object date, RelativeDates relative)
		{
			// null means that side has no bound.
			if (relative == RelativeDates.Ever) return null;
			if (relative != RelativeDates.None) return ResolveRelativeDate(relative);
			// The time part of an absolute date is dropped; relative dates already fall at
			// midnight because they come from DateTime.Today.
			return date is DateTime ? (object)((DateTime)date).Date : null;
		}

		private static string Literal(DateTime date)
		{
			// A DataView expression writes a date literal between # signs in month/day/year order;
			// the invariant culture keeps the separator a slash whatever the user's settings.
			return "#" + date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#";
		}

		public override string GetExpression()
		{
			if (isClear) return "";
			object before = Bound(dateBefore, relativeDateBefore);
			object after = Bound(dateAfter, relativeDateAfter);
			// Both bounds are null here only when at least one side is Ever, because otherwise Set
			// would have marked the filter clear.
			if (before == null && after == null)
				return string.Format("{0} IS NOT NULL", columnName);
			string expr = "";
			// The before date counts whole: any time on that day is in the range.
			if (before != null)
				expr = string.Format("{0} < {1}", columnName, Literal(((DateTime)before).AddDays(1)));
			if (after != null)
				expr += (expr == "" ? "" : " AND ") + string.Format("{0} >= {1}", columnName, Literal((DateTime)after));
			// Example for column Due, with a before bound on day D and an after bound on day A:
			// Due < #D+1# AND Due >= #A#, where D+1 is the day after D and both literals fall at
			// midnight.
			return expr;
		}

		public override Hashtable GetAsHashtable()
		{
			Hashtable hash = new Hashtable();
			hash.Add("DateBefore", dateBefore);
			// Enum values are stored by name and read back through Util.EnumFind; absolute dates
			// are stored as DateTime or DBNull.
			hash.Add("RelativeDateBefore", relativeDateBefore.ToString());
			hash.Add("DateAfter", dateAfter);
			hash.Add("RelativeDateAfter", relativeDateAfter.ToString());
			return hash;
		}

		public override void SetFromHashtable(Hashtable hash)
		{
			// When Util.EnumFind returns null, that side falls back to None; Set then works out
			// IsClear again.
			Clear();
			object before = Util.EnumFind(typeof(RelativeDates), hash["RelativeDateBefore"]);
			object after = Util.EnumFind(typeof(RelativeDates), hash["RelativeDateAfter"]);
			Set(hash["DateBefore"], before == null ? RelativeDates.None : (RelativeDates)before,
				hash["DateAfter"], after == null ? RelativeDates.None : (RelativeDates)after);
		}
	}

	/// <summary>A text search in one column.</summary>
	[Serializable]
	public class TextExpressionFilter : SingleColumnExpressionFilterBase
	{
		/// <summary>
		/// Phrase treats the whole text as one term; the other two split it into words, as
		/// BuildExpression shows.
		/// </summary>
		public enum SearchTypes
		{
			Phrase,
			AllWords,
			AnyWords
		}

		private string searchText = "";
		private SearchTypes searchType;

		public string SearchText { get { return searchText; } }
		public SearchTypes SearchType { get { return searchType; } }

		public TextExpressionFilter(string columnName) : base(columnName)
		{
			Clear();
		}

		public void Set(string searchText, SearchTypes searchType)
		{
			// The text is trimmed, and blank or null text makes the filter clear.
			this.searchText = searchText == null ? "" : searchText.Trim();
			this.searchType = searchType;
			isClear = this.searchText == "";
		}

		public override void Clear()
		{
			base.Clear();
			searchText = "";
			searchType = SearchTypes.Phrase;
		}

		/// <summary>
		/// Phrase: any column holds the whole text. AllWords: each word is in some column.
		/// AnyWords: some column holds some word.
		/// </summary>
		internal static string BuildExpression(string[] columns, string searchText, SearchTypes searchType)
		{
			// Words are split on spaces and tabs with empty entries dropped, so repeated blanks
			// never give empty terms. GetExpression calls this only with trimmed, non-blank text,
			// so there is always at least one term.
			string[] terms = searchType == SearchTypes.Phrase ? new string[] { searchText }
				: searchText.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			ArrayList parts = new ArrayList();
			foreach (string term in terms)
			{
				ArrayList likes = new ArrayList();
				// Each term becomes one LIKE per column, joined with OR; column names are trimmed,
				// so a list written as "Name, Comment" still works.
				foreach (string column in columns)
					likes.Add(string.Format("{0} LIKE '%{1}%'", column.Trim(), EscapeLike(term)));
				parts.Add(string.Join(" OR ", (string[])likes.ToArray(typeof(string))));
			}
			// A single term needs no outer parentheses. Example with columns Name and Comment and
			// AllWords "red car": (Name LIKE '%red%' OR Comment LIKE '%red%') AND (Name LIKE
			// '%car%' OR Comment LIKE '%car%').
			if (parts.Count == 1) return (string)parts[0];
			string join = searchType == SearchTypes.AllWords ? ") AND (" : ") OR (";
			return "(" + string.Join(join, (string[])parts.ToArray(typeof(string))) + ")";
		}

		public override string GetExpression()
		{
			return isClear ? "" : BuildExpression(new string[] { columnName }, searchText, searchType);
		}

		public override Hashtable GetAsHashtable()
		{
			Hashtable hash = new Hashtable();
			hash.Add("SearchText", searchText);
			hash.Add("SearchType", searchType.ToString());
			return hash;
		}

		public override void SetFromHashtable(Hashtable hash)
		{
			Clear();
			object type = Util.EnumFind(typeof(SearchTypes), hash["SearchType"]);
			Set(hash["SearchText"] as string, type == null ? SearchTypes.Phrase : (SearchTypes)type);
		}
	}

	/// <summary>A text search over several columns (a comma-separated list).</summary>
	[Serializable]
	public class MultiColumnTextExpressionFilter : ExpressionFilterBase
	{
		/// <summary>
		/// These columns are used until Set is given a non-blank column list.
		/// </summary>
		public const string DefaultColumns = "Name,Comment,WhereWith";

		private string searchText = "";
		private TextExpressionFilter.SearchTypes searchType;
		private string columns = DefaultColumns;

		public string SearchText { get { return searchText; } }
		public TextExpressionFilter.SearchTypes SearchType { get { return searchType; } }
		public string Columns { get { return columns; } }

		public MultiColumnTextExpressionFilter(string name) : base(name)
		{
			Clear();
		}

		/// <summary>
		/// A null or blank column list keeps the current one, and Clear does not reset it either.
		/// </summary>
		public void Set(string searchText, TextExpressionFilter.SearchTypes searchType, string columns)
		{
			if (columns != null && columns.Trim() != "")
				this.columns = columns;
			Set(searchText, searchType);
		}

		public void Set(string searchText, TextExpressionFilter.SearchTypes searchType)
		{
			this.searchText = searchText == null ? "" : searchText.Trim();
			this.searchType = searchType;
			isClear = this.searchText == "";
		}

		public override void Clear()
		{
			base.Clear();
			searchText = "";
			searchType = TextExpressionFilter.SearchTypes.Phrase;
		}

		public override string GetExpression()
		{
			// The list is split on commas only; BuildExpression trims each name.
			return isClear ? "" : TextExpressionFilter.BuildExpression(columns.Split(','), searchText, searchType);
		}

		public override Hashtable GetAsHashtable()
		{
			Hashtable hash = new Hashtable();
			hash.Add("SearchText", searchText);
			hash.Add("SearchType", searchType.ToString());
			hash.Add("Columns", columns);
			return hash;
		}

		public override void SetFromHashtable(Hashtable hash)
		{
			Clear();
			object type = Util.EnumFind(typeof(TextExpressionFilter.SearchTypes), hash["SearchType"]);
			// A missing or non-string Columns entry leaves the current columns in place.
			Set(hash["SearchText"] as string,
				type == null ? TextExpressionFilter.SearchTypes.Phrase : (TextExpressionFilter.SearchTypes)type,
				hash["Columns"] as string);
		}
	}

	/// <summary>
	/// Contact ids in one column: only these (ExcludeThese false) or all but these (true).
	/// An empty exclude list is clear; an empty include list matches nothing.
	/// </summary>
	[Serializable]
	public class ContactListExpressionFilter : SingleColumnExpressionFilterBase
	{
		private int[] contactIds = new int[0];
		private bool excludeThese;

		public int[] ContactIds { get { return contactIds; } }
		public bool ExcludeThese { get { return excludeThese; } }

		public ContactListExpressionFilter(string columnName) : base(columnName)
		{
			Clear();
		}

		public void Set(int[] contactIds, bool excludeThese)
		{
			// The array is copied, so later changes to the caller's array do not change this
			// filter.
			this.contactIds = contactIds == null ? new int[0] : (int[])contactIds.Clone();
			this.excludeThese = excludeThese;
			// Only an exclude list with no ids is clear; an empty include list stays active.
			isClear = excludeThese && this.contactIds.Length == 0;
		}

		public override void Clear()
		{
			base.Clear();
			contactIds = new int[0];
			// Excluding is the default, so the cleared state agrees with the rule in Set.
			excludeThese = true;
		}

		public override string GetExpression()
		{
			if (isClear) return "";
			// This condition is always false, so an empty include list hides every row.
			if (contactIds.Length == 0) return "1 = 0";
			string[] ids = new string[contactIds.Length];
			// Invariant formatting keeps each id as plain digits. Example for column C with ids 3
			// and 7: C IN (3,7) when including, ISNULL(C, 0) NOT IN (3,7) when excluding. A blank
			// becomes 0, so an exclude list that holds 0 also drops blank rows.
			for (int i = 0; i < ids.Length; i++) ids[i] = contactIds[i].ToString(CultureInfo.InvariantCulture);
			// A blank column counts as no contact, so it passes an exclude list.
			if (excludeThese)
				return string.Format("ISNULL({0}, 0) NOT IN ({1})", columnName, string.Join(",", ids));
			return string.Format("{0} IN ({1})", columnName, string.Join(",", ids));
		}

		public override Hashtable GetAsHashtable()
		{
			Hashtable hash = new Hashtable();
			// A copy goes into the hashtable, so a change made there does not reach this filter.
			hash.Add("ContactIds", contactIds.Clone());
			hash.Add("ExcludeThese", excludeThese);
			return hash;
		}

		public override void SetFromHashtable(Hashtable hash)
		{
			Clear();
			// Without ContactIds the filter stays clear. A ContactIds value that is not an int[]
			// becomes an empty list, and a missing or non-bool ExcludeThese means include, so that
			// case matches nothing.
			if (hash.ContainsKey("ContactIds"))
				Set(hash["ContactIds"] as int[], hash["ExcludeThese"] is bool && (bool)hash["ExcludeThese"]);
		}
	}
}
