/*
 * Tests that drive the running program's controller on the UI thread through the shared fixture
 * and then read the database, covering the change log written under an open container entry, the
 * per-column change events, the identity kept in Settings, relation lookups and SettingBinder
 * round-trips. Tests that need persisted rows click Force Save before counting them with
 * CountInDatabase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Solnotec;
using Xunit;
using static Tests.App.AppFixture;

namespace Tests.App
{
	/// <summary>The rules under the jobs: the change log, the table events, the user kept in the database.</summary>
	[Collection("App")]
	public class CoreRulesTests
	{
		readonly AppFixture app;
		public CoreRulesTests(AppFixture app) { this.app = app; }

		[Fact]
		public void AFieldChangeIsLoggedUnderItsContainerAndRaisesItsColumnsEvent()
		{
			// Slot 0 collects the column named by the importance event and slot 1 the one named by
			// the status event, so a status slot left null shows that only the changed column's
			// event fired.
			string[] raised = new string[2];
			int id = app.UI(delegate
			{
				Controller.InheritedActivitiesDataTable activities = Solnotec.App.Controller.Activities;
				Controller.InheritedActivity activity = (Controller.InheritedActivity)activities.Select("Name = 'Get started with Accomplice'")[0];
				Controller.InheritedActivitiesDataTable.ActivitiesImportanceChangedEventHandler importance = (s, e) => raised[0] = e.Column.ColumnName;
				Controller.InheritedActivitiesDataTable.ActivitiesStatusChangedEventHandler status = (s, e) => raised[1] = e.Column.ColumnName;
				activities.ActivitiesImportanceChanged += importance;
				activities.ActivitiesStatusChanged += status;
				// The field change below is logged under this open container entry; the new
				// importance is Want when it was Must and Must otherwise, so the value always
				// changes and the event always fires.
				AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null, "Changed Importance in a test");
				// SetImportance is what the details panel and the grid call inside such a container.
				typeof(Controller.InheritedActivity).GetMethod("SetImportance", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(activity,
					new object[] { activity.Importance == (int)Controller.Importances.Must ? (int)Controller.Importances.Want : (int)Controller.Importances.Must });
				AppLog.CloseContainerEntry(true);
				// With no container open, a change to another object is not logged.
				AppLog.AddFieldEntry(-7, "Name", "before", "after");
				// Handlers are removed inside the same UI call so that later changes to activities
				// never write into this array.
				activities.ActivitiesImportanceChanged -= importance;
				activities.ActivitiesStatusChanged -= status;
				return activity.Id;
			});
			Assert.Equal(new[] { "Importance", null }, raised);
			// Force Save writes the in-memory log to the database before the counts below.
			app.Click("Force Save");
			// The field entry is tied to its container through FE_EntryId, and exactly one matches
			// this object, this field and the description given when the container was opened.
			Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM AppLogFieldEntries f JOIN AppLogEntries e ON e.Id = f.FE_EntryId WHERE e.ObjectId = "
				+ id + " AND f.FE_FieldName = 'Importance' AND e.Description = 'Changed Importance in a test'"));
			// The -7 entry was added with no container open, so no row may carry that object id.
			Assert.Equal(0, app.CountInDatabase("SELECT COUNT(*) FROM AppLogFieldEntries WHERE FE_ObjectId = -7"));
		}

		[Fact]
		public void TheUserIsKeptInTheSettingsTableForTheNextStart()
		{
			int id = app.UI(() => Solnotec.App.Identity.Id);
			// Settings holds the id as text, so both sides are cast to VARCHAR for the join, and
			// the row must also point at the contact whose alias is 'ann'.
			Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM Settings s JOIN Contacts c ON CAST(s.stringValue AS VARCHAR(20)) = CAST(c.Id AS VARCHAR(20)) "
				+ "WHERE s.settingsName = 'IdentityId' AND c.Alias = 'ann' AND c.Id = " + id));
			Assert.Equal(1, app.CountInDatabase("SELECT COUNT(*) FROM Settings WHERE settingsName = 'IdentityToken' AND CAST(stringValue AS VARCHAR(64)) = '"
				+ app.UI(() => Solnotec.App.Identity.Token) + "'"));
		}

		static Controller.InheritedActivitiesRelation Relation(string activity)
		{
			// Select(...)[0] throws when no activity has that name; the relation is then looked up
			// by activity id with NULLID as the shared-to value.
			int id = ((Controller.InheritedActivity)Solnotec.App.Controller.Activities.Select("Name = '" + activity + "'")[0]).Id;
			return Solnotec.App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(id, Controller.NULLID);
		}

		[Fact]
		public void ARelationDescendsFromItsTopLevelAncestor()
		{
			// Call reaches HasCanonicalAncestor by reflection, asking whether the registration
			// activity's relation descends from the "Get started" one.
			Assert.True(app.UI(() => (bool)Call(Relation("Complete your registration process"), "HasCanonicalAncestor", Relation("Get started with Accomplice"))));
		}

		[Fact]
		public void ASyncListFindsARelationByItsParentAndChild()
		{
			Controller.InheritedActivitiesRelation child = app.UI(() => Relation("Complete your registration process"));
			SyncList list = new SyncList(0);
			list.AddActivitiesRelations(child);
			// Same requires the very object added, not an equal copy.
			Assert.Same(child, list.GetActivitiesRelation(child.ParentId, child.ActivityId));
		}

		[Serializable]
		public class Remembered { public List<string> Names = new List<string> { "a", "b" }; }

		[Fact]
		public void AStoredSettingReadsBackAsTheSettingsOwnTypeOnly()
		{
			SettingBinder binder = new SettingBinder();
			// Turning the object into a string gives its stored text; turning that text back into
			// Remembered must restore the list ["a", "b"].
			string text = (string)binder.ChangeType(new Remembered(), typeof(string), null);
			Assert.Equal(new[] { "a", "b" }, ((Remembered)binder.ChangeType(text, typeof(Remembered), null)).Names);
			string other = (string)binder.ChangeType(new ArrayList { "a" }, typeof(string), null);
			// Text stored from an ArrayList is refused with SerializationException when read as
			// Remembered.
			Assert.Throws<SerializationException>(() => binder.ChangeType(other, typeof(Remembered), null));
		}
	}
}
