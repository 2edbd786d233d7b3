/*
 * Checks UltraGrid behaviour on ADO.NET data. A relation in a DataSet shows as a child band, and a
 * cell write with UpdateMode.OnCellChange goes straight to the DataRow and reinitializes the grid
 * row. A column filter hides rows until it is cleared, and a BeforeSelectChange handler can cancel
 * a selection. ParentsAndChildren gives parent 1 two children and parent 2 one, and the first two
 * tests share it.
 */
using System.Data;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace Tests.Infragistics
{
	public class GridTests
	{
		static DataSet ParentsAndChildren()
		{
			var ds = new DataSet();
			var p = ds.Tables.Add("Parent");
			p.Columns.Add("Id", typeof(int));
			p.Columns.Add("Name", typeof(string));
			var c = ds.Tables.Add("Child");
			c.Columns.Add("ParentId", typeof(int));
			c.Columns.Add("Text", typeof(string));
			ds.Relations.Add("Children", p.Columns["Id"], c.Columns["ParentId"]);
			p.Rows.Add(1, "a"); p.Rows.Add(2, "b");
			c.Rows.Add(1, "x"); c.Rows.Add(1, "y"); c.Rows.Add(2, "z");
			return ds;
		}

		[Fact]
		public void DataSetWithRelationGivesChildBandRows()
		{
			using (var grid = new UltraGrid())
			{
				grid.SetDataBinding(ParentsAndChildren(), "Parent");
				Assert.Equal(2, grid.DisplayLayout.Bands.Count);
				// The relation's name becomes a chaptered column of band 0, which is how the child
				// band is reached.
				Assert.True(grid.DisplayLayout.Bands[0].Columns["Children"].IsChaptered);
				RowsCollection children = grid.Rows[0].ChildBands[0].Rows;
				Assert.Equal(2, children.Count);
				// Children keep table order, so parent 1's second child is y, and each child row
				// points back at its parent row.
				Assert.Equal("y", children[1].Cells["Text"].Value);
				Assert.Same(grid.Rows[0], children[0].ParentRow);
			}
		}

		[Fact]
		public void CellValueWriteReachesDataRowAndReinitializesRow()
		{
			var ds = ParentsAndChildren();
			// Accepting changes first makes both parent rows Unchanged, so the Modified state
			// below proves the cell write reached the row.
			ds.AcceptChanges();
			using (var grid = new UltraGrid { UpdateMode = UpdateMode.OnCellChange })
			{
				bool reinitialized = false;
				// Only a reinitialize pass that already sees the new text sets the flag.
				grid.InitializeRow += (s, e) => reinitialized |= e.ReInitialize && e.Row.Cells["Name"].Text == "new";
				grid.DataSource = ds.Tables["Parent"];
				grid.Rows[1].Cells["Name"].Value = "new";
				Assert.Equal("new", ds.Tables["Parent"].Rows[1]["Name"]);
				Assert.Equal(DataRowState.Modified, ds.Tables["Parent"].Rows[1].RowState);
				Assert.True(reinitialized);
			}
		}

		[Fact]
		public void FilterOnEnumValueHidesRowsUntilCleared()
		{
			var t = new DataTable();
			t.Columns.Add("State", typeof(int));
			t.Rows.Add(0); t.Rows.Add(1); t.Rows.Add(0);
			using (var grid = new UltraGrid())
			{
				grid.DataSource = t;
				ColumnFilter f = grid.Rows.ColumnFilters[grid.DisplayLayout.Bands[0].Columns["State"]];
				// The int column is compared with DayOfWeek.Monday, whose value is 1, so only the
				// middle row passes.
				f.FilterConditions.Add(FilterComparisionOperator.Equals, System.DayOfWeek.Monday);
				Assert.Single(grid.Rows.GetFilteredInNonGroupByRows());
				// The first row holds 0 and is filtered out, not removed.
				Assert.True(grid.Rows[0].IsFilteredOut);
				grid.Rows.ColumnFilters.ClearAllFilters();
				Assert.Equal(3, grid.Rows.FilteredInNonGroupByRowCount);
			}
		}

		[Fact]
		public void SelectionChangeRaisesEventsAndCanBeCancelled()
		{
			var t = new DataTable();
			t.Columns.Add("N", typeof(int));
			t.Rows.Add(1); t.Rows.Add(2);
			using (var grid = new UltraGrid())
			{
				grid.DataSource = t;
				int after = 0;
				grid.AfterSelectChange += (s, e) => after++;
				grid.Rows[0].Selected = true;
				// This handler is attached only after the first selection, so that selection
				// counts once in after; it then cancels any change that would leave more than one
				// row selected.
				grid.BeforeSelectChange += (s, e) => e.Cancel = e.NewSelections.Rows.Count > 1;
				grid.Selected.Rows.Add(grid.Rows[1]);
				// The cancelled add raises no AfterSelectChange, and row 0 stays the only
				// selection.
				Assert.Equal(1, after);
				Assert.Single(grid.Selected.Rows);
				Assert.Same(grid.Rows[0], grid.Selected.Rows[0]);
			}
		}
	}
}
