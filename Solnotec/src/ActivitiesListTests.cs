/*
 * Static helpers drive an ActivitiesList through its Tester wrapper to create and edit activity
 * rows. Init stores the main form and controller in static fields, and it must run before any test
 * method, since the tests activate that form. TestSetActivityAttributes builds on TestNewActivity:
 * it gets a freshly created row, clicks that row's Importance button and types a comment.
 */
using System;
using System.Windows.Forms;
using System.IO; // For File
using System.Xml; // For xmlReader used for replies
using System.Data.SqlClient;
using System.Collections.Generic ;  // For cached lists of attributes
using System.Drawing; // Point
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDataSource;
using Microsoft.Win32;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;

namespace Solnotec
{
	/// <summary>
	/// Summary description for ActivitiesListTests.
	/// </summary>
	public class ActivitiesListTests
	{
		/// <summary>
		/// Shared by every test method and null until Init runs.
		/// </summary>
		private static MainForm mainForm;
		private static Controller controller;
		public static void Init(MainForm mainForm, Controller controller)
		{
			ActivitiesListTests.mainForm = mainForm;
			ActivitiesListTests.controller = controller;
		}

		// Creates an InheritedActivity and returns the grid row
		public static UltraGridRow TestNewActivity(ActivitiesList list)
		{
			ActivitiesList.Tester listTester = new ActivitiesList.Tester(list);
			mainForm.FindForm().Activate();
			// Clearing the tester's active cell first means the cell read after the New click is
			// the one that click produced; if the click leaves it null, cell.Row throws a
			// NullReferenceException.
			listTester.activeCell = null; // To ensure we get the correct cell created
			listTester.ClickMenuButton("New");
			UltraGridCell cell = listTester.activeCell;
			UltraGridRow newRow = cell.Row;
			Controller.InheritedActivity act = ActivitiesList.RowToActivity(newRow);
			// The name embeds the tester's id, so an id of 7 gives "Test Activity 7".
			listTester.SetCellText(newRow, "Name", "Test Activity " + listTester.id);
			return newRow;
		}

		public static UltraGridRow TestNewActivity()
		{
			return null;
		}

		public static void TestSetActivityAttributes(ActivitiesList list)
		{
			ActivitiesList.Tester listTester = new ActivitiesList.Tester(list);
			mainForm.FindForm().Activate();
			UltraGridRow newRow = TestNewActivity(list);
			Controller.InheritedActivity act = ActivitiesList.RowToActivity(newRow);
			listTester.ClickCellButton(newRow, "Importance");

			// Set comment
			string comment = "This is a test comment on " + listTester.id;
			// Unlike the Name edit, this call also hands Keys.Enter to the tester along with the
			// text.
			listTester.SetCellText(newRow, "Comment", comment, Keys.Enter);
		}

		public static void TestSetActivityAttributes()
		{
		}

	    public static void TestActivityShare(Controller.InheritedContact sharee)
		{
		}

		// Helper function for TestActivityShare(sharee)
		private static void ActivityDetailsForm_ActivityDetailFormReady_TestActivityShare(object sender, 
			System.EventArgs e)
		{
		}

		private static void SelectContacts_SelectContactsReady_TestActivityShare(object sender, System.EventArgs e)
		{
		}
	}
}
