/*
 * Seeds a fresh installation with starter data the first time it runs. RunAll checks the persisted
 * LastPrepopulatedVersion, which is empty until it has run once. It then creates a small tree of
 * sample activities with notes, builds a set of reusable column filters, and saves them as named
 * filter lists. Finally it records the current version so later runs do nothing. The
 * filterListDisplayOrder counter is seeded once per run from the highest existing display order,
 * and each newly created list then takes the next value.
 */
using System;
using System.Data;
using static Solnotec.Controller;

namespace Solnotec
{
	/// <summary>
	/// Adds several (New User) Activities and Notes, and some helpful
	/// FilterLists which may be presented to first-time users.
	/// </summary>
	public class Prepopulator
	{
		#region Fields

		// These are private, with Properties to support persistence
		[AppSetting(DefaultValue = "")]
		public string LastPrepopulatedVersion
		{
			// Reads and writes the same backing field that RunAll tests, so the stored setting and
			// the in-memory check always agree.
			get {return lastPrepopulatedVersion;}
			set {lastPrepopulatedVersion = value;} // done this way to avoid WSE's lossage
		}
		/// <summary>
		/// Empty means prepopulation has never run; any other value makes RunAll skip all seeding.
		/// </summary>
		private string lastPrepopulatedVersion = "";

		/// <summary>
		/// Next display order to give a newly created filter list; set at the start of
		/// CreateFilterLists and incremented in PersistFilterManager.
		/// </summary>
		private int filterListDisplayOrder;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Call this only after Settings has loaded the persisted value into this object; otherwise
		/// the field is still empty and the starter data would be added again.
		/// </summary>
		internal void RunAll ()
		{
			// Only an empty marker counts as a clean install; no other version value triggers
			// seeding.
			if (lastPrepopulatedVersion == "") // Clean install
			{
				// Activities are created before filter lists, but neither step reads what the
				// other produces, so each only needs App.Controller to be ready.
				CreateActivities();
				CreateFilterLists();

				// Update object and its persistence
				lastPrepopulatedVersion = Settings.FullVersion;
				// Persisting the marker right after seeding is what stops the samples from being
				// duplicated on the next start.
				Settings.Store(this);
			}
		}


		/// <summary>
		/// Builds one top-level activity with two child activities beneath it, plus a separate
		/// top-level activity. Each one is committed with AddActivity before its notes are added.
		/// </summary>
		private void CreateActivities()
		{
			// First day task
			Controller.InheritedActivity gettingStarted = App.Controller.Activities.NewActivity();
			gettingStarted.Name = "Get started with Accomplice";
			gettingStarted.OnMyPlate = 0;
			gettingStarted.Importance = (int) Importances.Must;
			// okToAdd is set on every sample before AddActivity; the four activities here all set
			// it the same way.
			gettingStarted.okToAdd = true;
			// This overload adds gettingStarted with no parent, so it becomes a root that the next
			// two activities hang under.
			App.Controller.Activities.AddActivity(gettingStarted, false);

			// First day notes
			string noteContent = "An Activity (like \"Get started with Accomplice\", above) can have any number of Notes, like this one.";
			// Each note is tied to an activity object that has already been added. Every note here
			// is Public, so it can travel with the activity when it is shared.
			App.Controller.Notes.AddNote(noteContent, 40, gettingStarted, Controller.NotePrivacy.Public);
			noteContent = "Accomplice has gone ahead and added a few activities and notes for you, to get you started. Feel free to keep or delete these.";
			App.Controller.Notes.AddNote(noteContent, 50, gettingStarted, Controller.NotePrivacy.Public);

			// Second day task
			Controller.InheritedActivity completeRegistration = App.Controller.Activities.NewActivity();
			completeRegistration.Name = "Complete your registration process";
			completeRegistration.OnMyPlate = 1;
			completeRegistration.Importance = (int) Importances.Must;
			completeRegistration.okToAdd = true;
			// AsLastChild places this under gettingStarted after any earlier children, so the
			// children appear in the order they are added here.
			App.Controller.Activities.AddActivity(completeRegistration, gettingStarted, RelativeActivityRelations.AsLastChild, false);
			// Second day notes
			noteContent = "All Accomplice users are requested to complete registration. By registering, you'll be able to share activities and their notes with your contacts, you'll be notified of updates and fixes, you can send feedback to the Accomplice team, and the team can be automatically notified of technical problems.";
			App.Controller.Notes.AddNote(noteContent, 60, completeRegistration, Controller.NotePrivacy.Public);
			noteContent = "The Accomplice team respects your privacy and does not share registration information with anyone else. Our privacy policy can be found at: http://www.product-site.example/privacy.html";
			App.Controller.Notes.AddNote(noteContent, 50, completeRegistration, Controller.NotePrivacy.Public);
			noteContent = "To complete registration, click the \"Verify my email...\" link near the top  of the Accomplice window, and enter the verification code from the email message you should have received by now (if you're online). If you have not received one in a few minutes, please check your \"junk mail\" folder, then contact us at support@product-site.example";
			App.Controller.Notes.AddNote(noteContent, 80, completeRegistration, Controller.NotePrivacy.Public);
			noteContent = "Please complete registration today (if you haven't already done so). If the circle in the bottom right corner of this application is green, then you are fully registered and online. Otherwise, or if you are unsure, hold your mouse over that circle to find out your status.";
			App.Controller.Notes.AddNote(noteContent, 60, completeRegistration, Controller.NotePrivacy.Public);

			// Third day task
			Controller.InheritedActivity learnMore = App.Controller.Activities.NewActivity();
			learnMore.Name = "Learn more about using Accomplice";
			learnMore.Comment = "Check out online support";
			learnMore.OnMyPlate = 1;
			learnMore.Importance = (int) Importances.Should;
			learnMore.okToAdd = true;
			// Added after completeRegistration, so as the last child it appears second under
			// gettingStarted.
			App.Controller.Activities.AddActivity(learnMore, gettingStarted, RelativeActivityRelations.AsLastChild, false);
			// Third day notes
			noteContent = "Answers to questions, and some quick tutorials, are available on our web site: http://www.product-site.example/support.html";
			App.Controller.Notes.AddNote(noteContent, 50, learnMore, Controller.NotePrivacy.Public);
			noteContent = "Usually, when you place your mouse pointer over buttons, column headers, etc., quick tips on their usage will be shown.";
			App.Controller.Notes.AddNote(noteContent, 50, learnMore, Controller.NotePrivacy.Public);
			noteContent = "Help information is available by hitting the F1 (Help) key, or by selecting one of the \"How Do I...?\" choices from the top-right of the Accomplice window.";
			App.Controller.Notes.AddNote(noteContent, 50, learnMore, Controller.NotePrivacy.Public);

			// Fourth day task
			Controller.InheritedActivity share = App.Controller.Activities.NewActivity();
			share.Name = "Invite others to Accomplice, and share activities and notes";
			// The snooze is set to the date three days after today's local date at the time of
			// seeding. Unlike the other samples, OnMyPlate is left at whatever NewActivity
			// supplied.
			share.SetSnooze(DateTime.Today.AddDays(3));
			share.Importance = (int) Importances.Should;
			share.okToAdd = true;
			// Added as a root, not under gettingStarted.
			App.Controller.Activities.AddActivity(share, false);
			// Fourth day notes
			noteContent = "Feel free to invite as many people as you want. It's all free and secure! And only the activities and notes you specifically share with them will ever be sent to them.";
			App.Controller.Notes.AddNote(noteContent, 50, share, Controller.NotePrivacy.Public);
			noteContent = "If they're already using Accomplice, their Accomplice and yours will \"talk\" to each other to keep you up to date. If they're not yet using Accomplice, they'll get an invitation by email, and when they install and complete registration, your Accomplices will automatically sync up.";
			App.Controller.Notes.AddNote(noteContent, 60, share, Controller.NotePrivacy.Public);
			noteContent = "To share an activity and all the public (sharable) notes on it with anyone, just add their name or email in the \"Team\" column or the \"Team\" textbox. ";
			App.Controller.Notes.AddNote(noteContent, 50, share, Controller.NotePrivacy.Public);
		}


		/// <summary>
		/// Builds a pool of filter objects first, then combines them into ActivitiesFilterManager
		/// instances that are saved as named lists. The same filter object, such as
		/// statusActiveAndPending, is added to several managers. Each manager is turned into XML
		/// text when it is persisted.
		/// </summary>
		private void CreateFilterLists()
		{
			// Prepare displayOrder base
			InheritedFilterList[] existing = App.Controller.FilterLists.Select("", "DisplayOrder") as InheritedFilterList[];
			// The lists come back sorted by DisplayOrder, so the last one holds the highest value.
			// For example, existing orders 0, 3 and 7 give a base of 8, and no lists at all gives
			// 0.
			filterListDisplayOrder = ( existing.Length == 0 ? 0 : existing[existing.Length - 1].DisplayOrder + 1);

			// Pre-create a number of commonly used filter elements
			NumberListExpressionFilter statusActiveAndPending = new NumberListExpressionFilter(App.Controller.Activities.StatusColumn.ColumnName, typeof(Statuses));
			bool[] setChoices = new bool[statusActiveAndPending.Choices.Length];
			for (int i = 0; i < setChoices.Length; i++)
				setChoices[i] = (statusActiveAndPending.ChoiceValues[i] == (int) Statuses.Active || statusActiveAndPending.ChoiceValues[i] == (int) Statuses.Pending);
			statusActiveAndPending.SetAll(statusActiveAndPending.ChoiceNames, setChoices);

			NumberListExpressionFilter statusPending = new NumberListExpressionFilter(App.Controller.Activities.StatusColumn.ColumnName, typeof(Statuses));
			setChoices = new bool[statusPending.Choices.Length];
			for (int i = 0; i < setChoices.Length; i++)
				setChoices[i] = (statusPending.ChoiceValues[i] == (int) Statuses.Pending);
			statusPending.SetAll(statusPending.ChoiceNames, setChoices);

			NumberListExpressionFilter statusCompleted = new NumberListExpressionFilter(App.Controller.Activities.StatusColumn.ColumnName, typeof(Statuses));
			setChoices = new bool[statusCompleted.Choices.Length];
			for (int i = 0; i < setChoices.Length; i++)
				setChoices[i] = (statusCompleted.ChoiceValues[i] == (int) Statuses.Completed);
			statusCompleted.SetAll(statusCompleted.ChoiceNames, setChoices);
			
			NumberListExpressionFilter plateCurrent = new NumberListExpressionFilter(App.Controller.Activities.OnMyPlateColumn.ColumnName, typeof(OnMyPlates));
			setChoices = new bool[plateCurrent.Choices.Length];
			for (int i = 0; i < setChoices.Length; i++)
				setChoices[i] = (plateCurrent.ChoiceValues[i] == (int) OnMyPlates.On);
			plateCurrent.SetAll(plateCurrent.ChoiceNames, setChoices);

			// Each of the three filters gets its own name string, and they differ only in the
			// RelativeDates reach passed to Set: Today, OneWeek or Ever.
			OnMyPlateOrDueExpressionFilter onMyPlateOrDueToday = new OnMyPlateOrDueExpressionFilter("OnMyPlateOrDueToday");
			onMyPlateOrDueToday.Set(OnMyPlateOrDueExpressionFilter.FilterTypes.OnMyPlateOrDue, DateExpressionFilter.RelativeDates.Today);
			OnMyPlateOrDueExpressionFilter onMyPlateOrDueSoon = new OnMyPlateOrDueExpressionFilter("OnMyPlateOrDueSoon");
			onMyPlateOrDueSoon.Set(OnMyPlateOrDueExpressionFilter.FilterTypes.OnMyPlateOrDue, DateExpressionFilter.RelativeDates.OneWeek);
			OnMyPlateOrDueExpressionFilter onMyPlateOrDueEver = new OnMyPlateOrDueExpressionFilter("OnMyPlateOrDueEver");
			onMyPlateOrDueEver.Set(OnMyPlateOrDueExpressionFilter.FilterTypes.OnMyPlateOrDue, DateExpressionFilter.RelativeDates.Ever);
			
			NumberListExpressionFilter importanceMustDo = new NumberListExpressionFilter(App.Controller.Activities.ImportanceColumn.ColumnName, typeof(Importances));
			setChoices = new bool[importanceMustDo.Choices.Length];
			for (int i = 0; i < setChoices.Length; i++)
				setChoices[i] = (importanceMustDo.ChoiceValues[i] == (int) Importances.Must);
			importanceMustDo.SetAll(importanceMustDo.ChoiceNames, setChoices);
			
			NumberListExpressionFilter importanceMustDoAndShould = new NumberListExpressionFilter(App.Controller.Activities.ImportanceColumn.ColumnName, typeof(Importances));
			setChoices = new bool[importanceMustDoAndShould.Choices.Length];
			for (int i = 0; i < setChoices.Length; i++)
				setChoices[i] = (importanceMustDoAndShould.ChoiceValues[i] == (int) Importances.Must ||
					importanceMustDoAndShould.ChoiceValues[i] == (int) Importances.Should);
			importanceMustDoAndShould.SetAll(importanceMustDoAndShould.ChoiceNames, setChoices);
			
			NumberListExpressionFilter ownerContributor = new NumberListExpressionFilter(App.Controller.Activities.OwnerRoleColumn.ColumnName, typeof(Roles));
			setChoices = new bool[ownerContributor.Choices.Length];
			for (int i = 0; i < setChoices.Length; i++)
				setChoices[i] = (ownerContributor.ChoiceValues[i] == (int) Roles.Contributor);
			ownerContributor.SetAll(ownerContributor.ChoiceNames, setChoices);
			
			// Each date filter passes DBNull.Value in both absolute-date slots and chooses its
			// range only through a pair of RelativeDates values.
			DateExpressionFilter dueDateNextWeek = new DateExpressionFilter(App.Controller.Activities.DueDateColumn.ColumnName);
			dueDateNextWeek.Set(DBNull.Value, DateExpressionFilter.RelativeDates.OneWeek,
				DBNull.Value, DateExpressionFilter.RelativeDates.Yesterday);
			
			DateExpressionFilter dueDateUpToOneDay = new DateExpressionFilter(App.Controller.Activities.DueDateColumn.ColumnName);
			dueDateUpToOneDay.Set(DBNull.Value, DateExpressionFilter.RelativeDates.OneDay,
				DBNull.Value, DateExpressionFilter.RelativeDates.Yesterday);
			
			DateExpressionFilter dueDatePastOneDayToEver = new DateExpressionFilter(App.Controller.Activities.DueDateColumn.ColumnName);
			dueDatePastOneDayToEver.Set(DBNull.Value, DateExpressionFilter.RelativeDates.Yesterday,
				DBNull.Value, DateExpressionFilter.RelativeDates.Ever);
			
			DateExpressionFilter completedFromOneWeek = new DateExpressionFilter(App.Controller.Activities.CompletionDateColumn.ColumnName);
			completedFromOneWeek.Set(DBNull.Value, DateExpressionFilter.RelativeDates.Ever, 
				DBNull.Value, DateExpressionFilter.RelativeDates.PastWeek);
			
			DateExpressionFilter modifiedPastOneDay = new DateExpressionFilter(App.Controller.Activities.ModifiedColumn.ColumnName);
			modifiedPastOneDay.Set(DBNull.Value, DateExpressionFilter.RelativeDates.Ever,
				DBNull.Value, DateExpressionFilter.RelativeDates.Yesterday);
			
			DateExpressionFilter createdPastTwoDays = new DateExpressionFilter(App.Controller.Activities.CreatedColumn.ColumnName);
			createdPastTwoDays.Set(DBNull.Value, DateExpressionFilter.RelativeDates.Ever,
				DBNull.Value, DateExpressionFilter.RelativeDates.PastTwoDays);
			
			MultiColumnTextExpressionFilter multiColumnCall = new MultiColumnTextExpressionFilter("Call");
			// The third argument is one comma-separated string naming the three columns to search
			// for the phrase.
			multiColumnCall.Set("call", TextExpressionFilter.SearchTypes.Phrase, "Name,Comment,WhereWith");
			
			MultiColumnTextExpressionFilter multiColumnUrgent = new MultiColumnTextExpressionFilter("Urgent");
			multiColumnUrgent.Set("urgent", TextExpressionFilter.SearchTypes.Phrase, "Name,Comment,WhereWith");
			
			ContactListExpressionFilter requestorMe = new ContactListExpressionFilter(App.Controller.Activities.RequestorColumn.ColumnName);
			// The same identity is used in both filters. false matches it ("me") and true
			// excludes it ("not me").
			requestorMe.Set(new int[] {App.Identity.Id}, false);
			
			ContactListExpressionFilter requestorNotMe = new ContactListExpressionFilter(App.Controller.Activities.RequestorColumn.ColumnName);
			requestorNotMe.Set(new int[] {App.Identity.Id}, true);

			// Create a bunch of ActivitiesFilterManagers for standard Filters
			ActivitiesFilterManager filterManager;

			// Generally useful Filters
			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("OnMyPlate", plateCurrent);
			// The first three lists pass an explicit type and display order (0, 1, 2) through the
			// full overload. All later lists use the short overload, which keeps the
			// counter-assigned order.
			PersistFilterManager(filterManager, "On My Plate", "Everything currently On My Plate", Controller.FilterListType.OnMyPlate, 0, true);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("Status", statusActiveAndPending);
			PersistFilterManager(filterManager, "Active and Pending", "Status is Active or Pending", Controller.FilterListType.ActiveAndPending, 1, true);

			filterManager = new ActivitiesFilterManager();
			// A manager with no filters is persisted as is, giving the unrestricted list.
			PersistFilterManager(filterManager, "Everything", "All Activities, regardless of Status", Controller.FilterListType.Everything, 2, true);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("OnMyPlateOrDue", onMyPlateOrDueSoon);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			// The boolean argument becomes the list's final Visible value, so lists passed false
			// are still created but hidden.
			PersistFilterManager(filterManager, "Coming Up Soon", "On My Plate or Due within a week", true);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("OnMyPlateOrDue", onMyPlateOrDueToday);
			filterManager.Filters.Add("Importance", importanceMustDo);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			PersistFilterManager(filterManager, "Must Do Now", "On My Plate or Due today, Importance = Must Do", false);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("OnMyPlateOrDue", onMyPlateOrDueSoon);
			filterManager.Filters.Add("Importance", importanceMustDo);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			PersistFilterManager(filterManager, "Must Do Soon", "On My Plate or Due within a week, Importance = Must Do", true);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("OnMyPlateOrDue", onMyPlateOrDueEver);
			filterManager.Filters.Add("Importance", importanceMustDo);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			PersistFilterManager(filterManager, "Must Do Sometime", "On My Plate or Due sometime in the future, Importance = Must Do", false);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("DueDate", dueDatePastOneDayToEver);
			filterManager.Filters.Add("Importance", importanceMustDo);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			PersistFilterManager(filterManager, "Must Do and Overdue!", "Importance = Must Do and Due Date before today", true);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("MultiText", multiColumnCall);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			PersistFilterManager(filterManager, "\"Calls\"", "The word \"Call\" in the Description, Progress, or Category", true);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("MultiText", multiColumnUrgent);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			PersistFilterManager(filterManager, "\"Urgent\"", "The word \"Urgent\" in the Description, Progress, or Category", false);

			// Targetted for new and recently updated users
			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("Requestor", requestorNotMe);
			filterManager.Filters.Add("Created", createdPastTwoDays);
			// Combines requestorNotMe with a created-date window, so only activities created by
			// someone else and recent enough match.
			PersistFilterManager(filterManager, "Recently Accepted", "Activities I've accepted within the past couple of days", true);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("CompletionDate", completedFromOneWeek);
			filterManager.Filters.Add("Status", statusCompleted);
			PersistFilterManager(filterManager, "Recently Completed", "Marked as Complete within the past week, and current Status = Completed", false);
			
			// Targetted for Lists in Others' Activities
			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("Requestor", requestorMe);
			filterManager.Filters.Add("OwnerRole", ownerContributor);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			// The only list that uses requestorMe; its description states that it is meant for the
			// Others' Activities view.
			PersistFilterManager(filterManager, "Owed To Me", "View this in Others' Activities: activities I requested to which the other person is contributing", false);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("Requestor", requestorNotMe);
			filterManager.Filters.Add("OwnerRole", ownerContributor);
			filterManager.Filters.Add("Status", statusActiveAndPending);
			PersistFilterManager(filterManager, "What I Owe", "View this in My Activities: activities for someone else, to which I'm contributing", false);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("Status", statusPending);
			PersistFilterManager(filterManager, "Pending", "Status = Pending", false);

			filterManager = new ActivitiesFilterManager();
			filterManager.Filters.Add("Modified", modifiedPastOneDay);
			PersistFilterManager(filterManager, "Changed In Past Day", "Activities modified in the past day", false);
		}


		/// <summary>
		/// A shortcut for lists with no fixed position; the -1 it passes tells the full overload to
		/// keep the order taken from the counter.
		/// </summary>
		private void PersistFilterManager(
			ActivitiesFilterManager filterManager,
			string name,
			string description,
			bool visibleByDefault)
		{ // Create with defaults... FilterListType is unimportant for persisted lists (which are, by definition right now, FilterListType.UserDefined)
			PersistFilterManager(filterManager, name, description, Controller.FilterListType.UserDefined, -1, visibleByDefault);
		}


		/// <summary>
		/// Creates or overwrites a filter list matched by exact name. A new list takes its order
		/// from the counter and is added to the table; an existing one keeps its row, name and
		/// order. An explicit displayOrder then overrides either one.
		/// </summary>
		private void PersistFilterManager(
			ActivitiesFilterManager filterManager,
			string name,
			string description,
			FilterListType type,
			int displayOrder,
			bool visibleByDefault)
		{
			Controller.InheritedFilterList fl;

			// See if this named FilterList already exists
			DataRow[] existing = App.Controller.FilterLists.Select(string.Format("Name = '{0}'", Util.EscapeStringForDS(name)));
			// When more than one row matches, only the first is updated.
			bool brandNew = (existing.Length == 0);

			if (brandNew)
			{ // Create new FilterList entry
				fl = App.Controller.FilterLists.NewFilterList();
				// Worked example: with a base of 5, "On My Plate" takes 5 and is then reset to 0,
				// "Active and Pending" takes 6 and becomes 1, "Everything" takes 7 and becomes 2,
				// and "Coming Up Soon" keeps 8.
				fl.DisplayOrder = filterListDisplayOrder++;
				fl.Name = name;
			}
			else
			{ // Overwrite old definition with new one
				// Reusing the row means that running again against existing lists replaces their
				// contents in place rather than adding duplicates.
				fl = existing[0] as Controller.InheritedFilterList;
			}

			// Generally applicable
			fl.Description = description;
			// The short overload always stores UserDefined here; only the first three lists store
			// a specific FilterListType.
			fl.Code = (int) type;
			fl.Visible = true;
			// The whole manager, with every filter it holds, is saved as XML text in Contents.
			fl.Contents = filterManager.GetAsXMLHash().ToXmlText();

			// Persist
			if (brandNew)
			{ // store in the typed dataset
				// Only new rows are added; existing rows are already in the table and were changed
				// in place above.
				App.Controller.FilterLists.AddFilterList(fl);
			}

			// Applied after the row is added, so the explicit order replaces the counter value
			// given at creation.
			if (displayOrder != -1)
				fl.DisplayOrder = displayOrder;
			// This replaces the true set earlier, so the stored visibility is always the caller's
			// visibleByDefault.
			fl.Visible = visibleByDefault;
		}

		#endregion Methods


	}
}
