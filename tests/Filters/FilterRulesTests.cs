/*
 * Checks the activity filter classes by turning each into a DataTable row-filter expression and
 * seeing which rows of a fixed four-row table it lets through. Each filter is set and its
 * expression is run through Pass. Most are also copied through their hashtable form with
 * RoundTrip, to show that the copy filters the same way. The manager test saves a default filter
 * set, a due-date filter and a project to XML text, then loads and clones it and compares the
 * restored filters' expressions.
 */
using System;
using System.Collections;
using System.Data;
using Solnotec;
using Xunit;

namespace Tests.Filters
{
	public class FilterRulesTests
	{
		/// <summary>The names of the rows of a small activities table that pass the expression.</summary>
		static string Pass(string expression)
		{
			// Rows are placed relative to midnight today: a three days back, b fifteen hours in, c
			// five days on and d with no due date; c also has no WhereWith and no Requestor, so
			// the tests also show how nulls are treated.
			DataTable t = new DataTable();
			t.Columns.Add("Name", typeof(string));
			t.Columns.Add("Comment", typeof(string));
			t.Columns.Add("WhereWith", typeof(string));
			t.Columns.Add("DueDate", typeof(DateTime));
			t.Columns.Add("Requestor", typeof(int));
			DateTime today = DateTime.Today;
			t.Rows.Add("a", "call Bob", "office", today.AddDays(-3), 1);
			t.Rows.Add("b", "it's urgent", "home", today.AddHours(15), 2);
			t.Rows.Add("c", "100% done", null, today.AddDays(5), DBNull.Value);
			t.Rows.Add("d", "urgent call", "office", DBNull.Value, 3);
			// The expression becomes the view's row filter, and sorting by Name joins the passing
			// names in a fixed order, such as "bc" for rows b and c; an empty expression lets
			// every row through.
			DataView view = new DataView(t, expression, "Name", DataViewRowState.CurrentRows);
			string names = "";
			foreach (DataRowView r in view) names += r["Name"];
			return names;
		}

		/// <summary>
		/// Copies a filter into a fresh instance through its hashtable form and requires the same
		/// expression and clear state; the fresh copy is returned so callers can run its expression
		/// and show it picks the same rows.
		/// </summary>
		static T RoundTrip<T>(T filter, T fresh) where T : ExpressionFilterBase
		{
			fresh.SetFromHashtable(filter.GetAsHashtable());
			Assert.Equal(filter.GetExpression(), fresh.GetExpression());
			Assert.Equal(filter.IsClear, fresh.IsClear);
			return fresh;
		}

		[Fact]
		public void DateFilterRanges()
		{
			DateExpressionFilter f = new DateExpressionFilter("DueDate");
			// A new date filter is clear and gives an empty expression, so it filters nothing.
			Assert.True(f.IsClear);
			Assert.Equal("", f.GetExpression());
			// Before yesterday, no lower bound: overdue.
			f.Set(DBNull.Value, DateExpressionFilter.RelativeDates.Yesterday, DBNull.Value, DateExpressionFilter.RelativeDates.Ever);
			Assert.Equal("a", Pass(f.GetExpression()));
			// Today through the coming week, the before day counted whole.
			f.Set(DBNull.Value, DateExpressionFilter.RelativeDates.OneWeek, DBNull.Value, DateExpressionFilter.RelativeDates.Today);
			// Row b, fifteen hours into today, and c, five days out, pass; a lies below the Today
			// lower bound and d has no date.
			Assert.Equal("bc", Pass(f.GetExpression()));
			RoundTrip(f, new DateExpressionFilter("DueDate"));
			// Absolute dates, and Ever alone (any date).
			f.Set(DateTime.Today, DateExpressionFilter.RelativeDates.None, DateTime.Today.AddDays(-10), DateExpressionFilter.RelativeDates.None);
			// Before today and after ten days ago picks a, three days back, and b, later today;
			// the rows are checked with the round-tripped copy rather than the original.
			Assert.Equal("ab", Pass(RoundTrip(f, new DateExpressionFilter("DueDate")).GetExpression()));
			f.Set(DBNull.Value, DateExpressionFilter.RelativeDates.Ever, DBNull.Value, DateExpressionFilter.RelativeDates.None);
			// Row d never passes a date restriction here, since its due date is null.
			Assert.Equal("abc", Pass(f.GetExpression()));
		}

		[Fact]
		public void DatePickerCancelKeepsTheRestrictionItOpenedWith()
		{
			using (DateFilterPicker picker = new DateFilterPicker())
			{
				// Init and ResetAndFinish are reached by name, opening the picker on a
				// before-yesterday restriction and then resetting it.
				Tests.App.AppFixture.Call(picker, "Init", DBNull.Value, DateExpressionFilter.RelativeDates.Yesterday, DBNull.Value, DateExpressionFilter.RelativeDates.None);
				Tests.App.AppFixture.Call(picker, "ResetAndFinish");
				Assert.Equal(DateExpressionFilter.RelativeDates.Yesterday, Tests.App.AppFixture.Get(picker, "RelativeDateBefore"));
			}
		}

		[Fact]
		public void TextFiltersSearchTypes()
		{
			TextExpressionFilter f = new TextExpressionFilter("Comment");
			// A phrase of only spaces leaves the filter clear.
			f.Set("  ", TextExpressionFilter.SearchTypes.Phrase);
			Assert.True(f.IsClear);
			f.Set("it's", TextExpressionFilter.SearchTypes.Phrase);
			// A phrase holding a single quote must still yield an expression that DataView
			// accepts, and only row b's comment contains it.
			Assert.Equal("b", Pass(f.GetExpression()));
			f.Set("100%", TextExpressionFilter.SearchTypes.Phrase);
			// The same holds for a percent sign: "100%" finds only row c, checked with the
			// round-tripped copy.
			Assert.Equal("c", Pass(RoundTrip(f, new TextExpressionFilter("Comment")).GetExpression()));

			MultiColumnTextExpressionFilter m = new MultiColumnTextExpressionFilter("MultiText");
			// Each word must appear in one of the three listed columns: d has urgent in Comment
			// and office in WhereWith, while a lacks urgent and b lacks office.
			m.Set("urgent office", TextExpressionFilter.SearchTypes.AllWords, "Name,Comment,WhereWith");
			Assert.Equal("d", Pass(m.GetExpression()));
			// Called without a column list, the filter still searches the columns set before: a
			// passes on its comment, matched despite case because DataTable comparisons ignore
			// case by default, and b passes on home in WhereWith.
			m.Set("bob home", TextExpressionFilter.SearchTypes.AnyWords);
			Assert.Equal("ab", Pass(RoundTrip(m, new MultiColumnTextExpressionFilter("MultiText")).GetExpression()));
		}

		[Fact]
		public void ContactListIncludeAndExclude()
		{
			ContactListExpressionFilter f = new ContactListExpressionFilter("Requestor");
			Assert.True(f.IsClear);
			// With true the list excludes its contacts, and excluding none leaves the filter
			// clear.
			f.Set(new int[0], true);
			Assert.True(f.IsClear);
			// Including no contacts gives an expression that lets no row through.
			f.Set(new int[0], false);
			Assert.Equal("", Pass(f.GetExpression()));
			// Including contacts 1 and 3 picks rows a and d.
			f.Set(new int[] { 1, 3 }, false);
			Assert.Equal("ad", Pass(f.GetExpression()));
			// Excluding 1 keeps b and d, and also c, whose null Requestor is not treated as a
			// listed contact.
			f.Set(new int[] { 1 }, true);
			Assert.Equal("bcd", Pass(RoundTrip(f, new ContactListExpressionFilter("Requestor")).GetExpression()));
		}

		[Fact]
		public void OwnerRoleFilterListsTheRolesValues()
		{
			NumberListExpressionFilter f = new NumberListExpressionFilter("OwnerRole", typeof(Controller.Roles));
			// ChoiceValues holds the numeric value of each Roles member in step with ChoiceNames,
			// so the flags mark the Requestor and Lead entries by value.
			bool[] choices = new bool[f.Length];
			for (int i = 0; i < choices.Length; i++)
				choices[i] = f.ChoiceValues[i] == (int)Controller.Roles.Requestor || f.ChoiceValues[i] == (int)Controller.Roles.Lead;
			f.SetAll(f.ChoiceNames, choices);
			// Only the checked values appear, in an IN list.
			Assert.Equal("OwnerRole IN (5,6)", f.GetExpression());
		}

		[Fact]
		public void ManagerRoundTripsThroughFilterListsXml()
		{
			ActivitiesFilterManager m = new ActivitiesFilterManager();
			// An empty manager gives the expression "1", not an empty string.
			Assert.Equal("1", m.GetExpression());
			m.SetToDefault();
			// Status is never added here, so its non-empty expression below comes from the
			// manager's own setup; DueDate is built through CreateFilter and added by key.
			ExpressionFilterBase due = ActivitiesFilterManager.CreateFilter("DueDate");
			((DateExpressionFilter)due).Set(DBNull.Value, DateExpressionFilter.RelativeDates.Today, DBNull.Value, DateExpressionFilter.RelativeDates.None);
			m.Filters.Add("DueDate", due);
			Hashtable project = new Hashtable();
			project["ProjectActivityBaseId"] = 7;
			project["ProjectName"] = "P";
			// The project is stored as a plain hashtable, not a filter, and is read back through
			// loaded.Project.
			m.Filters.Add("Project", project);

			XmlHash saved = new XmlHash();
			// Saving goes all the way to XML text and back into a fresh XmlHash before the manager
			// is rebuilt from it.
			saved.LoadFromXmlText(m.GetAsXMLHash().ToXmlText());
			ActivitiesFilterManager loaded = new ActivitiesFilterManager(saved);
			ActivitiesFilterManager cloned = (ActivitiesFilterManager)m.Clone();
			foreach (string key in new string[] { "Status", "DueDate" })
			{
				string expected = ((ExpressionFilterBase)m.Filters[key]).GetExpression();
				Assert.NotEqual("", expected);
				Assert.Equal(expected, ((ExpressionFilterBase)loaded.Filters[key]).GetExpression());
				Assert.Equal(expected, ((ExpressionFilterBase)cloned.Filters[key]).GetExpression());
			}
			// Only the lengths of the combined expressions are compared, so they need not match
			// character for character.
			Assert.Equal(m.GetExpression().Length, loaded.GetExpression().Length);
			Assert.Equal(7, loaded.Project["ProjectActivityBaseId"]);
			// Project has no filter kind, so CreateFilter gives null for it.
			Assert.Null(ActivitiesFilterManager.CreateFilter("Project"));
		}
	}
}
