/*
 * Backs the debug window's diagnostic buttons, which work on the live in-memory data behind
 * App.Controller, the ad server settings and the main form's dock layout. MapShares turns a typed
 * id or id prefix into one activity base, trying four lookups in turn and stopping at the first
 * single match. It then hands that base's first activity to ActivityDiagnostics to fill the shares
 * tree. The ads handlers move every AdServer setting between the form's controls, the stored
 * settings and XML files. The layout handlers read and write pane widths on the main form's dock
 * manager.
 */
namespace Solnotec
{
	using System;
	using System.Drawing;
	using System.Collections;
  using System.Windows.Forms;
	using System.Data;
  using System.Text.RegularExpressions;
  using Infragistics.Win.UltraWinGrid;
  using static Solnotec.Controller;
  using Solnotec.AccompliceService;

  public partial class DebugWindow : System.Windows.Forms.Form
  {
    /// <summary>
    /// Resolves the input in this order: numeric local id of an activity base, public-id prefix of
    /// a comm whose local id is an activity base, numeric activity id, then public-id prefix of a
    /// comm whose local id is an activity. A step that yields several bases shows a message and
    /// stops. A step with no match falls through to the next one.
    /// </summary>
    private void MapShares(string activityBaseIdFragment) {
      // Null and empty input are both rejected before the fragment is added to the history combo
      // or used in a filter.
      if (activityBaseIdFragment == null ||
        activityBaseIdFragment.Length == 0) {
        MessageBox.Show(this, "Please enter an integer or a 32-character hex GUID (or its first few characters) and try again");
        return;
      }

      // The newest entry goes to the top of the history combo. It is inserted even when the same
      // text is already listed.
      cmbGuidToFind.Items.Insert(0, activityBaseIdFragment, activityBaseIdFragment);
      // The history is capped at 30 items. When an insert brings the count to 31, the item at
      // index 30, the oldest, is dropped.
      if (cmbGuidToFind.Items.Count > 30)
        cmbGuidToFind.Items.RemoveAt(30);

      string filterBy, orderBy;
      int localId;
      // Single quotes are doubled so the fragment stays inside the quoted LIKE literal. For
      // example, ab'c becomes ab''c.
      string escapedFragment = activityBaseIdFragment.Replace("'", "''");
      //there's a chance that it's an activitybaseId
      InheritedActivityBase activityBase = null;
      // Only an all-digit string is tried as a local id. A digit string beyond Int32 range, such
      // as 9999999999, makes int.Parse throw OverflowException.
      if (Regex.Match(activityBaseIdFragment, @"^\d+$").Success) {
        localId = int.Parse(activityBaseIdFragment);
        activityBase = App.Controller.ActivityBases.FindById(localId) as InheritedActivityBase;
      }

      if (activityBase == null) {
        //there's a chance that it's a public id of an activityBase...
        filterBy = string.Format("{0} LIKE '{1}%'", App.Controller.Comms.PublicIdColumn.ColumnName, escapedFragment);
        orderBy = "";
        InheritedComm[] comms =
          App.Controller.Comms.Select(filterBy, orderBy) as InheritedComm[];
        ArrayList matches = new ArrayList();
        // Comms whose local id is not an activity base are skipped. The list is not de-duplicated,
        // so each matching comm adds one entry.
        foreach (InheritedComm comm in comms) {
          localId = comm.LocalId;
          activityBase = App.Controller.ActivityBases.FindById(localId)
            as InheritedActivityBase;
          if (activityBase != null)
            matches.Add(activityBase);
        }
        // An ambiguous prefix ends the search here rather than falling through to the activity-id
        // steps.
        if (matches.Count > 1) {
          MessageBox.Show(this, string.Format("The given id corresponds to {0} activityBases -- please be more specific", matches.Count));
          return;
        }
        else if (matches.Count == 1) {
          activityBase = matches[0] as InheritedActivityBase;
          localId = activityBase.Id;
        }
      }

      // Reached only when both activity-base lookups found nothing. The same digits are now read
      // as an activity id, and the match is mapped to its owning base.
      if (activityBase == null && Regex.Match(activityBaseIdFragment, @"^\d+$").Success) {
        //there's a chance that it's an activity Id...
        localId = int.Parse(activityBaseIdFragment);
        InheritedActivity activity = App.Controller.Activities.FindById(localId)
          as InheritedActivity;
        // Util.IsRowThere decides whether the found activity row counts as present before its
        // ActivityBase is read.
        if (Util.IsRowThere(activity)) {
          activityBase = activity.ActivityBase as InheritedActivityBase;
          localId = activityBase.Id;
        }
      }

      if (activityBase == null) {
        //there's a chance that it's a public id of an activity...
        filterBy = string.Format("{0} LIKE '{1}%'", App.Controller.Comms.PublicIdColumn.ColumnName, escapedFragment);
        orderBy = "";
        InheritedComm[] comms =
          App.Controller.Comms.Select(filterBy, orderBy) as InheritedComm[];
        ArrayList matches = new ArrayList();
        foreach (InheritedComm comm in comms) {
          localId = comm.LocalId;
          InheritedActivity activity = App.Controller.Activities.FindById(localId)
            as InheritedActivity;
          // Several activities can share one base, so a base is added only once. Two matching
          // activities of the same base still count as one match, not an ambiguity.
          if (Util.IsRowThere(activity) && !matches.Contains(activity.ActivityBase))
            matches.Add(activity.ActivityBase);
        }
        if (matches.Count > 1) {
          MessageBox.Show(this, string.Format("The given id, as an activity id, corresponds to {0} activityBases -- please be more specific", matches.Count));
          return;
        }
        else if (matches.Count == 1) {
          activityBase = matches[0] as InheritedActivityBase;
          localId = activityBase.Id;
        }
      }

      // Every lookup step failed, or none applied, so there is nothing to map.
      if (activityBase == null) {
        MessageBox.Show(this, "The given id does not correspond to an activityBase");
        return;
      }

      // The diagnostics tree is built from the base's first activity. A base with no activities is
      // reported instead.
      InheritedActivity[] activities = activityBase.GetActivities();
      if (activities.Length == 0) {
        MessageBox.Show(this, "There are no activities associated with this activityBase");
        return;
      }
      treeSharesMapper.Nodes.Clear();
      // The constructor's result is not kept. After it runs, the tree is expected to hold at least
      // one root node, because Nodes[0] is read on the next line.
      new ActivityDiagnostics(activities[0], treeSharesMapper);
      treeSharesMapper.Nodes[0].Expanded = true;
    }

    #region Test methods

    private void btnTestOneUpgradeMethod_Click(object sender, System.EventArgs e) {
      // Calls the upgrade routine directly with a null argument.
      Upgrades.CreateForeignObserverVersions(null);
    }

    private void btnActivityRelationsOrphans_Click(object sender, System.EventArgs e) {
      FindOrphanActivitiesRelations();
    }
    private static void FindOrphanActivitiesRelations() {
      MessageBox.Show("Needs to be reimplemented, given the changes to ActivitiesRelations");
    }

    private void btnForeignActivityOrphans_Click(object sender, System.EventArgs e) {
      FindOrphanForeignActivityVersions();
    }
    /// <summary>
    /// Lists activities owned by someone other than the current identity for which the owner has no
    /// share on the activity's base. Each one is reported as a line such as "Id = 12,
    /// ActivityBaseId = 5".
    /// </summary>
    private static void FindOrphanForeignActivityVersions() {
      ArrayList messages = new ArrayList();
      string filterBy = string.Format("Owner <> {0}", App.Identity.Id);
      InheritedActivity[] foreignActivities = (InheritedActivity[])App.Controller.Activities.Select(filterBy);
      foreach (InheritedActivity foreignA in foreignActivities) {
        int numShares = App.Controller.ActivitiesShares.GetSharesByBaseContact(
          foreignA.ActivityBaseId, foreignA.Owner).Length;
        if (numShares == 0)
          messages.Add(string.Format("Id = {0}, ActivityBaseId = {1}", foreignA.Id, foreignA.ActivityBaseId));
      }
      if (messages.Count == 0) {
        MessageBox.Show("There are no orphans");
        return;
      }
      // ArrayList.ToArray(typeof(string)) produces a typed string array, so the lines can be
      // joined one per row.
      MessageBox.Show(string.Join("\n", (string[])messages.ToArray(typeof(string))));
    }

    private void btnDeleteUnsharedTentatives_Click(object sender, System.EventArgs e) {
      // The controller returns the number of rows it deleted, and that number is echoed to the
      // user.
      int numDeleted = App.Controller.Activities.DeleteAllUnsharedTentatives();
      MessageBox.Show(this, string.Format("Deleted {0} unshared tentative activities", numDeleted));
    }

    /// <summary>
    /// Shares every non-stub activity in the main list with the contact whose alias is typed.
    /// Missing shares are created as Contributor when chkSetOwner is checked and as Observer
    /// otherwise. An existing Observer share is raised to Contributor only when the box is checked.
    /// Existing shares are never lowered.
    /// </summary>
    private void btnShareOnVisibleActivities(object sender, System.EventArgs e) {
      string aliasToShareWith = txtShareInput.Text;

      Controller.InheritedActivity[] activities =
        App.MainForm.ActivitiesList.GetNonStubActivities();
      Controller.InheritedContact contact = App.Controller.Contacts.GetContactByAlias(aliasToShareWith);
      if (contact != null) {
        foreach (Controller.InheritedActivity activity in activities) {
          InheritedActivitiesShare share = activity.GetShareByContact(contact);
          if (share == null) {
            ArrayList contactInRoles = new ArrayList(1);
            if (chkSetOwner.Checked)
              contactInRoles.Add(new ContactInRole(contact, Roles.Contributor));
            else
              contactInRoles.Add(new ContactInRole(contact, Roles.Observer));
            // The new share is created through the activity's own Share call, given a one-element
            // list of contact-role pairs.
            activity.Share(contactInRoles, false, true);
          }
          else if (share.RoleType == (int)Roles.Observer
            && chkSetOwner.Checked)
            share.RoleType = (int)Roles.Contributor;
        }
      }
      else
        MessageBox.Show("Contact not found: " + txtShareInput.Text);
    }

    private void btnAcceptShareReqs_Click(object sender, System.EventArgs e) {
      App.MainForm.AcceptAllShareRequests(false, true);
    }

    /// <summary>
    /// Gives the second contact the same access as the first on each non-stub activity where the
    /// first contact has a share. Activities where the first contact has no share are left alone.
    /// </summary>
    private void btnCopyRoles_Click(object sender, System.EventArgs e) {
      string contactAlias1 = txtShareInput.Text;
      string contactAlias2 = txtShareInput2.Text;

      Controller.InheritedActivity[] activities =
        App.MainForm.ActivitiesList.GetNonStubActivities();
      Controller.InheritedContact contact1 = App.Controller.Contacts.GetContactByAlias(contactAlias1);
      Controller.InheritedContact contact2 = App.Controller.Contacts.GetContactByAlias(contactAlias2);
      if (contact1 != null && contact2 != null) {
        foreach (Controller.InheritedActivity activity in activities) {
          InheritedActivitiesShare share1 = activity.GetShareByContact(contact1);
          InheritedActivitiesShare share2 = activity.GetShareByContact(contact2);
          if (share1 != null) {
            if (share2 == null) {
              // No share yet for the second contact, so one is built from the first share's base
              // and role. It is marked Received, records the current identity as sharer, and is
              // flagged for sync as Added before being added to the table.
              share2 = App.Controller.ActivitiesShares.NewActivitiesShare();
              share2.Created = share2.Modified = DateTime.Now;
              share2.ActivityBaseId = share1.ActivityBaseId;
              share2.ContactId = contact2.Id;
              share2.Acceptance = (int)Acceptances.Received;
              share2.RoleType = share1.RoleType;
              share2.Sharer = App.Identity.Id;
              App.Controller.Comms.SetSync(share2.Id, 
                SyncStates.NeedsSync, SyncReasons.Added, true);
              App.Controller.ActivitiesShares.AddActivitiesShare(share2);
            }
            else if (!share2.IsRoleTypeNull() &&
              share2.RoleType != (int)Roles.Contributor &&
              share1.RoleType == (int)Roles.Contributor) {
              share2.RoleType = share1.RoleType;
              share2.Sharer = App.Identity.Id;
              share2.Acceptance = (int)Acceptances.Received;
              App.Controller.Comms.SetSync(share2.Id, SyncStates.NeedsSync,
                SyncReasons.Changed, true);
            }
          }
        }
      }
      else
        MessageBox.Show("Contact not found: " + txtShareInput.Text);
    }

    private void ultraButton1_Click(object sender, System.EventArgs e) {
      // CurrentRowIndex is -1 when no grid row is selected. The grid's row index is resolved
      // through the grid's binding list, so sorting or filtering picks the row shown.
      if (this.activitiesGrid.CurrentRowIndex >= 0) {
        // The binding-list row is read back as a DataRowView. Its underlying row must be an
        // InheritedActivity before Unshare is called; anything else is ignored.
        CurrencyManager cm = (CurrencyManager)this.BindingContext[this.activitiesGrid.DataSource, this.activitiesGrid.DataMember];
        DataRowView view = cm.List[this.activitiesGrid.CurrentRowIndex] as DataRowView;
        InheritedActivity row = view == null ? null : view.Row as InheritedActivity;
        if (row != null)
          row.Unshare();
      }

    }

    private void btnException_Click(object sender, System.EventArgs e) {
      int dummy = 0;
      // Integer division by a zero variable throws DivideByZeroException when the button is
      // clicked. A constant zero divisor would be rejected at compile time instead.
      int a = 3 / dummy;
    }

    private void btnTestClean_Click(object sender, System.EventArgs e) {
      // Times only the CleanCurrentDB call. ElapsedSec is reported after Stop.
      HighPrecTimer timer = new HighPrecTimer();
      timer.Start();
      App.Persistor.CleanCurrentDB();
      timer.Stop();
      MessageBox.Show("Succeeded! Elapsed: " + timer.ElapsedSec + " secs");
    }

    private void btnChangeProfile_Click(object sender, System.EventArgs e) {
      Solnotec.AccompliceService.AccompliceService service =
        new Solnotec.AccompliceService.AccompliceService();
      // The service proxy is pointed at the communicator's current server URL before the profile
      // fields are sent.
      service.Url = App.Communicator.ServerUrl;
      service.ConfigureUser(App.Identity.Token, App.Identity.PublicId, 
        App.Identity.FirstName, App.Identity.LastName, App.Identity.Alias,
        Settings.FullVersion);
    }

    private void btnFindByEmail_Click(object sender, System.EventArgs e) {
      string emailAddresses = txtEmail.Text;
      // Splits on the ';' character. "a@x;b@y" gives two addresses, and empty text gives one empty
      // entry. Spaces around the addresses are not trimmed.
      string[] emails = emailAddresses.Split((";").ToCharArray()[0]);
      Solnotec.AccompliceService.AccompliceService service =
        new Solnotec.AccompliceService.AccompliceService();
      service.Url = App.Communicator.ServerUrl;

      NameValue[][] publicIds;
      // The out parameter receives the lookup results from the service.
      service.FindUsersByEmails2(App.Identity.Token, App.Identity.PublicId,
        emails, false, null, null, null, out publicIds);
    }

    #endregion

    private void btnPrepopulate_Click(object sender, System.EventArgs e) {
      Prepopulator prepopulator = new Prepopulator();
      prepopulator.RunAll();
    }

    private void DebugWindow_Load(object sender, System.EventArgs e) {
    }

    private void btnCheckAnomalies_Click(object sender, System.EventArgs e) {
			CheckAnomalies();
    }
		/// <summary>
		/// Asks whether to repair, then runs six checker passes in a fixed order. Each pass reports
		/// its own count, and the counts are summed for the final message.
		/// </summary>
		private void CheckAnomalies() {
			bool fix = false;
			// Yes means check and fix, and No means check only. Cancel leaves before any check
			// runs.
			DialogResult result = MessageBox.Show(this, "About to perform a database consistency check. Would you like it to also fix errors it finds?", "Database Anomaly detection", MessageBoxButtons.YesNoCancel);
			if (result == DialogResult.Yes)
				fix = true;
			else if (result == DialogResult.No)
				fix = false;
			else if (result == DialogResult.Cancel)
				return;
			int numAnomalies = 0;
      int anomaliesCount = App.Checker.CheckOwnShareAcceptance(fix);
      MessageBox.Show("Shares that should be marked accepted but aren't (from changing my role): " +
        anomaliesCount);
      numAnomalies += anomaliesCount;
			anomaliesCount = App.Checker.CheckOthersTentativeActivities(fix);
			MessageBox.Show("Tentative activities for others: " +
        anomaliesCount);
			numAnomalies += anomaliesCount;
			anomaliesCount = App.Checker.CheckUnknownReasonTentativeActivities(fix);
			MessageBox.Show("My tentative activities for unknown reasons: " +
        anomaliesCount);
			numAnomalies += anomaliesCount;
			anomaliesCount = App.Checker.CheckMissingShares(fix);
			MessageBox.Show("Activities with missing shares: " +
        anomaliesCount);
			numAnomalies += anomaliesCount;
			anomaliesCount = App.Checker.CheckSoleShare(fix);
			MessageBox.Show("Activities that I'm the only sharer on: " + 
        anomaliesCount);
			numAnomalies += anomaliesCount;
			anomaliesCount = App.Checker.CheckOurShareWithNoActivity(fix);
			MessageBox.Show("My shares that have no activity: " + 
        anomaliesCount);
			numAnomalies += anomaliesCount;
			// For example, counts 2, 0, 1, 0, 0, 0 with fixing on give "Anomaly detection
			// completed, 3 found and fixed." A zero total replaces the whole message.
			string message = "Anomaly detection completed, " + numAnomalies;
			if (numAnomalies == 0)
				message = "Detection completed, no errors found";
			else if (fix)
				message += " found and fixed.";
			else
				message += " found.";
			MessageBox.Show(message);
		}

    private void ultraButton2_Click(object sender, System.EventArgs e) {
      App.Checker.MarkUsage();
    }

    private void btnGetAllAdsSettings_Click(object sender, System.EventArgs e) {
      PopulateParamsFromAdsSettings();
    }
    /// <summary>
    /// Copies each AdServer setting into its matching control. Setting a NumericUpDown Value
    /// outside its Minimum or Maximum throws ArgumentOutOfRangeException.
    /// </summary>
    private void PopulateParamsFromAdsSettings() {
      this.txtAdsProviderId.Text = App.AdServer.AdsProviderId;
      this.chkAdsCollapsible.Checked = App.AdServer.AdsCollapsible;
      this.chkAdsShowOffline.Checked = App.AdServer.AdsShowOffline;
      this.txtAdsGetRequestUrl.Text = App.AdServer.AdsGetRequestUrl;
      this.txtAdsGetRequestUrlKeywordFragment.Text = App.AdServer.AdsGetRequestUrlKeywordFragment;
      this.txtAdsGetRequestUrlKeywordSeparator.Text = App.AdServer.AdsGetRequestUrlKeywordSeparator;
      this.numAdsGetRequestUrlMaxNumKeywords.Value = App.AdServer.AdsGetRequestUrlMaxNumKeywords;
      this.numAdsGetRequestTimeout.Value = App.AdServer.AdsGetRequestTimeout;
      this.numAdsHoursBeforeExpiration.Value = App.AdServer.AdsHoursBeforeExpiration;
      this.cmbAdsPosition.Text = App.AdServer.AdsPosition;
      this.txtAdsFormat.Text = App.AdServer.AdsFormat;
      this.numAdsFormattedLines.Value = App.AdServer.AdsFormattedLines;
      this.numAdsFormattedWidth.Value = App.AdServer.AdsFormattedWidth;
      this.txtAdsImpressionsExpirationExpression.Text = App.AdServer.AdsImpressionsExpirationExpression;
      this.txtAdsKeywordRegex.Text = App.AdServer.AdsKeywordRegex;
      this.txtAdsGetResponseRegex.Text = App.AdServer.AdsGetResponseRegex;
      this.txtAdsGetResponseBaseHref.Text = App.AdServer.AdsGetResponseBaseHref;
      // The color list is refilled with every KnownColor name before the stored color is assigned,
      // so that name can appear among the choices.
      this.cmbAdsBackColor.Items.Clear();
      this.cmbAdsBackColor.Items.AddRange(System.Enum.GetNames(typeof(System.Drawing.KnownColor)));
      this.cmbAdsBackColor.Text = App.AdServer.AdsBackColor;
      this.txtAdsExplanation.Text = App.AdServer.AdsExplanation;
    }

    /// <summary>
    /// Writes every control back to AdServer. The numeric values are cast to int, which drops any
    /// fractional part. The settings are stored, and listeners are notified only after every
    /// property is set.
    /// </summary>
    private void btnSetAllAdsSettings_Click(object sender, System.EventArgs e) {
      App.AdServer.AdsProviderId = this.txtAdsProviderId.Text;
      App.AdServer.AdsCollapsible = this.chkAdsCollapsible.Checked;
      App.AdServer.AdsShowOffline = this.chkAdsShowOffline.Checked;
      App.AdServer.AdsGetRequestUrl = this.txtAdsGetRequestUrl.Text;
      App.AdServer.AdsGetRequestUrlKeywordFragment = this.txtAdsGetRequestUrlKeywordFragment.Text;
      App.AdServer.AdsGetRequestUrlKeywordSeparator = this.txtAdsGetRequestUrlKeywordSeparator.Text;
      App.AdServer.AdsGetRequestUrlMaxNumKeywords = (int)this.numAdsGetRequestUrlMaxNumKeywords.Value;
      App.AdServer.AdsGetRequestTimeout = (int)this.numAdsGetRequestTimeout.Value;
      App.AdServer.AdsHoursBeforeExpiration = (int)this.numAdsHoursBeforeExpiration.Value;
      App.AdServer.AdsPosition = this.cmbAdsPosition.Text;
      App.AdServer.AdsFormat = this.txtAdsFormat.Text;
      App.AdServer.AdsFormattedLines = (int)this.numAdsFormattedLines.Value;
      App.AdServer.AdsFormattedWidth = (int)this.numAdsFormattedWidth.Value;
      App.AdServer.AdsImpressionsExpirationExpression = this.txtAdsImpressionsExpirationExpression.Text;
      App.AdServer.AdsKeywordRegex = this.txtAdsKeywordRegex.Text;
      App.AdServer.AdsGetResponseRegex = this.txtAdsGetResponseRegex.Text;
      App.AdServer.AdsGetResponseBaseHref = this.txtAdsGetResponseBaseHref.Text;
      App.AdServer.AdsBackColor = this.cmbAdsBackColor.Text;
      App.AdServer.AdsExplanation = this.txtAdsExplanation.Text;
      Settings.Store(App.AdServer);
      App.AdServer.NotifyAdsStatusChanged();
    }

    private void btnGetAdsSettingsFromFile_Click(object sender, System.EventArgs e) {
      string xmlFilePath;
      using (OpenFileDialog dlg = new OpenFileDialog()) {
        dlg.Title = "Load Ads Parameters From...";
        dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        dlg.CheckPathExists = true;
        // The dialog accepts only a file that already exists, and cancelling leaves every setting
        // unchanged.
        dlg.CheckFileExists = true;
        dlg.DefaultExt = ".xml";
        dlg.AddExtension = true;
        dlg.Multiselect = false;
        DialogResult result = dlg.ShowDialog();
        if (result != DialogResult.OK)
          return;
        xmlFilePath = dlg.FileName;
      }
      XmlHash params_ = new XmlHash();
      params_.Load(xmlFilePath);
      // The loaded hashtable is applied to AdServer first, then the controls are refilled, so they
      // show the values as AdServer now holds them.
      App.AdServer.SetParamsFromHash(params_.Hashtable);
      PopulateParamsFromAdsSettings();
    }

    private void btnSaveAdsSettingsToFile_Click(object sender, System.EventArgs e) {
      XmlHash params_ = new XmlHash();
      // The hash is filled from AdServer before the dialog opens. Cancelling simply discards it.
      App.AdServer.SetHashFromParams(params_.Hashtable);
      string xmlFilePath;
      using (SaveFileDialog dlg = new SaveFileDialog()) {
        dlg.Title = "Save Ads Parameters As...";
        dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        dlg.CheckPathExists = true;
        dlg.DefaultExt = ".xml";
        dlg.AddExtension = true;
        // OverwritePrompt is off, so choosing an existing file gives no confirmation.
        dlg.OverwritePrompt = false;
        DialogResult result = dlg.ShowDialog();
        if (result != DialogResult.OK)
          return;
        xmlFilePath = dlg.FileName;
      }
      // Save receives the folder and the bare file name. The message shows the name with .xml, so
      // choosing prefs.txt is reported as prefs.xml.
      bool saved = params_.Save(
        System.IO.Path.GetDirectoryName(xmlFilePath),
        System.IO.Path.GetFileNameWithoutExtension(xmlFilePath), true);
      if (saved)
        MessageBox.Show("Saved ads parameters to " + System.IO.Path.ChangeExtension(xmlFilePath, ".xml"));
      else
        MessageBox.Show("Failed to write file");
    }

    private void btnSuspend_Click(object sender, System.EventArgs e) {
      // Stops automatic persisting until btnResume_Click calls ResumeAutoPersist.
      App.Controller.SuspendAutoPersist();
    }

    private void btnResume_Click(object sender, System.EventArgs e) {
      App.Controller.ResumeAutoPersist(true);
    }

    /// <summary>
    /// Runs two independent checks, and both messages can appear. "No anomalies detected" depends
    /// only on RelationChecker.
    /// </summary>
    private void btnCheckRelationAnomalies_Click(object sender, System.EventArgs e) {
      if (App.Controller.ActivitiesRelations.HasBadNextPeers() != null)
        MessageBox.Show("Multiple NextPeers for the same data");

      if (RelationChecker.CheckIfRelationsGood())
        MessageBox.Show("No anomalies detected");
    }

    private void btnGetDashboard_Click(object sender, System.EventArgs e) {
      // Reads the width of the main form's LeftArea dock area.
      this.txtDashboardWidth.Text =
        App.MainForm.mainFormDockManager.DockAreas["LeftArea"].Size.Width.ToString();
    }

    private void btnSetDashboard_Click(object sender, System.EventArgs e) {
      System.Drawing.Size currentSize = App.MainForm.mainFormDockManager.DockAreas["LeftArea"].Size;
      // Keeps the area's current height. Non-numeric text makes int.Parse throw FormatException
      // before the size changes.
      App.MainForm.mainFormDockManager.DockAreas["LeftArea"].Size =
        new Size(int.Parse(this.txtDashboardWidth.Text), currentSize.Height);
    }

    private void btnGetHelper_Click(object sender, System.EventArgs e) {
      this.txtHelperWidth.Text =
          App.MainForm.mainFormDockManager.PaneFromKey("HelperPane").Size.Width.ToString();
    }

    private void btnSetHelper_Click(object sender, System.EventArgs e) {
      Size currentSize =
          App.MainForm.mainFormDockManager.PaneFromKey("HelperPane").Size;
      // Only the width of HelperPane comes from the text box; the height is kept.
      App.MainForm.mainFormDockManager.PaneFromKey("HelperPane").Size =
        new Size(int.Parse(this.txtHelperWidth.Text), currentSize.Height);
    }

    private void btnGetTabs_Click(object sender, System.EventArgs e) {
      this.txtTabsWidth.Text =
          App.MainForm.mainFormDockManager.PaneFromKey("TabsPane").Size.Width.ToString();
    }

    private void btnSetTabs_Click(object sender, System.EventArgs e) {
      Size currentSize =
          App.MainForm.mainFormDockManager.PaneFromKey("TabsPane").Size;
      // Only the width of TabsPane comes from the text box; the height is kept.
      App.MainForm.mainFormDockManager.PaneFromKey("TabsPane").Size =
        new Size(int.Parse(this.txtTabsWidth.Text), currentSize.Height);
    }

    private void btnSetHelperTabs_Click(object sender, System.EventArgs e) {
      Size help = App.MainForm.mainFormDockManager.PaneFromKey("HelperPane").Size;
      Size tabs = App.MainForm.mainFormDockManager.PaneFromKey("TabsPane").Size;
      // Both panes are resized between SuspendLayout and ResumeLayout, so the dock manager lays
      // them out once rather than after each change.
      App.MainForm.mainFormDockManager.SuspendLayout();
      App.MainForm.mainFormDockManager.PaneFromKey("HelperPane").Size =
        new Size(int.Parse(this.txtHelperWidth.Text), help.Height);
      App.MainForm.mainFormDockManager.PaneFromKey("TabsPane").Size =
        new Size(int.Parse(this.txtTabsWidth.Text), tabs.Height);
      App.MainForm.mainFormDockManager.ResumeLayout();
    }

    private void btnGetHelperTabs_Click(object sender, System.EventArgs e) {
      this.txtHelperWidth.Text = App.MainForm.mainFormDockManager.PaneFromKey("HelperPane").Size.Width.ToString();
      this.txtTabsWidth.Text = App.MainForm.mainFormDockManager.PaneFromKey("TabsPane").Size.Width.ToString();
    }

    private void btnSetHelperAbsolute_Click(object sender, System.EventArgs e) {
      // ActualSize gives the panes' shown widths, and their sum stays fixed while the helper width
      // changes.
      Size help = App.MainForm.mainFormDockManager.PaneFromKey("HelperPane").ActualSize;
      Size tabs = App.MainForm.mainFormDockManager.PaneFromKey("TabsPane").ActualSize;
      int total = help.Width + tabs.Width;
      int newHelperWidth = int.Parse(this.txtHelperWidthAbsolute.Text);
      App.MainForm.mainFormDockManager.SuspendLayout();
      App.MainForm.mainFormDockManager.PaneFromKey("HelperPane").Size =
        new Size(newHelperWidth, help.Height);
      App.MainForm.mainFormDockManager.PaneFromKey("TabsPane").Size =
        new Size(Math.Max(0, total-newHelperWidth), tabs.Height);
      App.MainForm.mainFormDockManager.ResumeLayout();
    }

    private void btnEmailHeight_Click(object sender, System.EventArgs e) {
      // Parses the typed value and sets the dashboard's emails group height directly.
      App.MainForm.dashboard.EmailsGroupHeight = int.Parse(this.txtEmailHeight.Text);
    }

    private void btnSplitterOffset_Click(object sender, System.EventArgs e) {
    }

    private void btnClickSplitter_Click(object sender, System.EventArgs e) {
    }

    private void btnAppendToRtb_Click(object sender, System.EventArgs e) {
      // The leading CRLF puts the typed text on a new line of the existing RTF content.
      this.rtbTest.Rtf = Util.AppendTextToRtf(rtbTest.Rtf,
        "\r\n" + this.txtTestRtb.Text);
    }

    private void btnDeleteAllOutlookSyncs_Click(object sender, System.EventArgs e) {
      // Calls ClearHistory on the controller's Outlook sync records.
      App.Controller.OutlookSyncs.ClearHistory(true, true);
    }

    private void btnDt_Click(object sender, System.EventArgs e) {
      // DateTime.Now is read twice, so the millisecond and second values come from slightly
      // different instants.
      MessageBox.Show(Date.ToMillisSinceEpoch(System.DateTime.Now).ToString() + " " + Date.ToSecondsSinceEpoch(System.DateTime.Now).ToString());
    }

    private void btnDeleteContactPart2_Click(object sender, System.EventArgs e) {
      string contactAlias1 = txtShareInput.Text;
      Controller.InheritedActivity[] activities =
        App.MainForm.ActivitiesList.GetNonStubActivities();
      Controller.InheritedContact contact1 =
        App.Controller.Contacts.GetContactByAlias(contactAlias1);
      // Acts only when the typed alias matches a contact; an unknown alias does nothing and shows
      // no message.
      if (contact1 != null) {
        contact1.DeleteContactPart2();
      }
    }
  }
}
