/*
 * Pairs a single-line team edit box with a drop-down button that pops up a fuller team editor, and
 * keeps the two in step for one activity. Init loads the activity's contributors and observers
 * into the box. Opening the drop-down fills the editor from the box's current contacts. Closing it
 * copies the editor's members back into the box unless Cancel was pressed, and OK also saves. The
 * saveTeamEditorOnClose flag carries the OK-or-Cancel choice from the click handlers to the
 * ClosedUp handler, and saves, resets and list changes are announced to owners through events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolTip;

namespace Solnotec
{
	public class TeamEditBoxWithDropdown : System.Windows.Forms.UserControl
	{
		private TeamEditBox teb;
		private Infragistics.Win.Misc.UltraPopupControlContainer pccTeamEditor;
		private Infragistics.Win.Misc.UltraDropDownButton btnTeamEditor;
		private TeamEditor dropdownTeamEditor;
		private System.ComponentModel.IContainer components;

		private Controller.InheritedActivity activity = null;

		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		/// <summary>
		/// Only Cancel sets this false, so the next ClosedUp skips copying the editor back.
		/// ClosedUp then restores it to true, so any other way of closing the popup still copies.
		/// </summary>
		private bool saveTeamEditorOnClose = true;
		private bool enterCausesSave = true;

		[Description("Determines if hitting Enter causes a save")]
		[DefaultValue(true)]
		[Category("Behavior")]
		public bool EnterCausesSave
		{
			get
			{
				return enterCausesSave;
			}
			set
			{
				enterCausesSave = value;
			}
		}

		/// <summary>
		/// True while the text box has focus or the popup is open.
		/// </summary>
		internal bool IsEditing
		{
			get
			{
				return teb.Focused || btnTeamEditor.IsDroppedDown;
			}
		}

		internal event EventHandler ContactListChanged;
		internal event EventHandler TeamSaved;
		internal event EventHandler TeamReset;

		public TeamEditBoxWithDropdown()
		{
			InitializeComponent();

			dropdownTeamEditor.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSharp;
			dropdownTeamEditor.GroupAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
			dropdownTeamEditor.GroupAppearance.BorderColor = Color.DarkBlue;

			teb.KeyDown += new KeyEventHandler(teb_KeyDown);
			teb.ContactListChanged += new ContactsEditBox.ContactListChangedEventHandler(teb_ContactListChanged);

			dropdownTeamEditor.OKClicked += new EventHandler(dropdownTeamEditor_OKClicked);
			dropdownTeamEditor.CancelClicked += new EventHandler(dropdownTeamEditor_CancelClicked);

			btnTeamEditor.DroppingDown += new System.ComponentModel.CancelEventHandler(btnTeamEditor_DroppingDown);
			btnTeamEditor.ClosedUp +=new EventHandler(btnTeamEditor_ClosedUp);
		}

		public Infragistics.Win.UltraWinToolTip.UltraToolTipInfo TextAreaTooltipInfo
		{
			get { return this.toolTipManager.GetUltraToolTip(this.teb); }
		}

		public Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ButtonTooltipInfo
		{
			get { return this.toolTipManager.GetUltraToolTip(this.btnTeamEditor); }
		}

		internal bool ShowMe
		{
			get { return this.teb.ShowMe; }
			set { this.teb.ShowMe = value; }
		}

		internal bool Modified
		{
			get { return this.teb.Modified; }
			set { this.teb.Modified = value; }
		}
		/// <summary>
		/// True whenever the popup is open, even if nothing has been changed yet.
		/// </summary>
		internal bool Modifying
		{
			get { return btnTeamEditor.IsDroppedDown || Modified;}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "See and Add Team Members", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "Add. Modify, and Delete Team Members", Infragistics.Win.DefaultableBoolean.Default);
			this.teb = new Solnotec.TeamEditBox();
			this.pccTeamEditor = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.dropdownTeamEditor = new Solnotec.TeamEditor();
			this.btnTeamEditor = new Infragistics.Win.Misc.UltraDropDownButton();
			this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.SuspendLayout();
			// 
			// teb
			// 
			this.teb.AlternateColor = System.Drawing.Color.Blue;
			this.teb.AlternateItalicColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(255)));
			this.teb.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.teb.AutoWordSelection = true;
			this.teb.DetectUrls = false;
			this.teb.Location = new System.Drawing.Point(0, 0);
			this.teb.MarkReadonlyBy = ContactsEditBox.MarkContactBy.None;
			this.teb.MaxContacts = 2147483647;
			this.teb.Multiline = false;
			this.teb.Name = "teb";
			this.teb.Size = new System.Drawing.Size(618, 24);
			this.teb.TabIndex = 0;
			this.teb.Text = "";
			ultraToolTipInfo1.ToolTipTitle = "See and Add Team Members";
			this.toolTipManager.SetUltraToolTip(this.teb, ultraToolTipInfo1);
			this.teb.WordWrap = false;
			// 
			// pccTeamEditor
			// 
			this.pccTeamEditor.PopupControl = this.dropdownTeamEditor;
			// 
			// dropdownTeamEditor
			// 
			this.dropdownTeamEditor.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
			this.dropdownTeamEditor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dropdownTeamEditor.GroupAppearance = appearance1;
			this.dropdownTeamEditor.Location = new System.Drawing.Point(100, 100);
			this.dropdownTeamEditor.Name = "dropdownTeamEditor";
			this.dropdownTeamEditor.Size = new System.Drawing.Size(288, 392);
			this.dropdownTeamEditor.TabIndex = 2;
			this.dropdownTeamEditor.Visible = false;
			// 
			// btnTeamEditor
			// 
			this.btnTeamEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTeamEditor.ButtonStyle = Infragistics.Win.UIElementButtonStyle.OfficeXP2003Toolbar;
			this.btnTeamEditor.Location = new System.Drawing.Point(624, 0);
			this.btnTeamEditor.Name = "btnTeamEditor";
			this.btnTeamEditor.PopupItemKey = "teamEditor";
			this.btnTeamEditor.PopupItemProvider = this.pccTeamEditor;
			this.btnTeamEditor.RightAlignPopup = Infragistics.Win.DefaultableBoolean.True;
			this.btnTeamEditor.ShowFocusRect = false;
			this.btnTeamEditor.ShowOutline = false;
			this.btnTeamEditor.Size = new System.Drawing.Size(80, 24);
			this.btnTeamEditor.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.btnTeamEditor.TabIndex = 1;
			this.btnTeamEditor.Text = "Manage...";
			ultraToolTipInfo2.ToolTipTitle = "Add. Modify, and Delete Team Members";
			this.toolTipManager.SetUltraToolTip(this.btnTeamEditor, ultraToolTipInfo2);
			this.btnTeamEditor.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// toolTipManager
			// 
			this.toolTipManager.ContainingControl = this;
			// 
			// TeamEditBoxWithDropdown
			// 
			this.Controls.Add(this.teb);
			this.Controls.Add(this.dropdownTeamEditor);
			this.Controls.Add(this.btnTeamEditor);
			this.Name = "TeamEditBoxWithDropdown";
			this.Size = new System.Drawing.Size(704, 24);
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// With a present activity, it stores the activity and fills the box with the contributors
		/// and observers. Otherwise Reset clears everything. Either way the editor is
		/// uninitialized, so the next drop-down refills it from the box.
		/// </summary>
		internal void Init(Controller.InheritedActivity activity)
		{
			if (Util.IsRowThere(activity))
			{
				this.activity = activity;
				teb.Init(activity.GetContributors(), activity.GetObservers(), activity, true);
			}
			else
			{
				Reset();
			}

			dropdownTeamEditor.UnInit();		
		}
		internal ArrayList GetContactsInRoles(bool alwaysAddMe, bool deleteInvalid)
		{
			return teb.GetContactsInRoles(alwaysAddMe, deleteInvalid);
		}
		/// <summary>
		/// If the editor was filled by a drop-down, its share and watch choices are passed.
		/// Otherwise subs and notes sharing are passed as false and watching comes from the
		/// activity. The editor is uninitialized afterwards, and TeamSaved fires only when the save
		/// returns true.
		/// </summary>
		internal bool SaveSharing(bool allowUserCorrection)
		{
			// don't save if no Activity
			if (!Util.IsRowThere(activity))
			{
				return true;
			}

			bool ret;

			if (dropdownTeamEditor.IsInitialized)
			{
				ret = teb.SaveSharing(
					false,
					dropdownTeamEditor.ShareSubs, 
					dropdownTeamEditor.ShareNotes,
					dropdownTeamEditor.Watch,
					allowUserCorrection);
			}
			else
			{
				ret = teb.SaveSharing(
					false,
					false,
					false,
					activity.IsWatched,
					allowUserCorrection);
			}

			dropdownTeamEditor.UnInit();
			
			// send TeamSaved event
			if (ret && TeamSaved != null)
			{
				TeamSaved(this, EventArgs.Empty);
			}
			
			return ret;
		}
		internal void Reset()
		{
			// With no activity, later SaveSharing calls and popup closes do nothing until Init is
			// given a present row.
			activity = null;
			teb.Reset();
			dropdownTeamEditor.UnInit();
			if (TeamReset != null)
			{
				TeamReset(this, EventArgs.Empty);
			}		
		}
		internal void Unfocus()
		{
			// Moves focus forward to the next control on the form, wrapping around, and only if
			// focus is inside this control.
			if (!ContainsFocus) return;
			
            Form form = FindForm();

            if (form != null && !form.IsDisposed)
            {
                form.SelectNextControl(this, true, true, true, true);
            }
        }

		private void teb_ContactListChanged(object sender, EventArgs args)
		{
			if (ContactListChanged != null)
			{
				ContactListChanged(this, EventArgs.Empty);
			}
		}

		private void dropdownTeamEditor_OKClicked(object sender, EventArgs e)
		{
			// Set before CloseUp so that ClosedUp copies the editor's members into the box.
			saveTeamEditorOnClose = true;
			btnTeamEditor.CloseUp();

			SaveSharing(false);
		}

		private void dropdownTeamEditor_CancelClicked(object sender, EventArgs e)
		{
			// Set false before CloseUp so that ClosedUp discards the editor's changes. UnInit then
			// makes a later SaveSharing use the activity's own watch state.
			saveTeamEditorOnClose = false;
			btnTeamEditor.CloseUp();
			dropdownTeamEditor.UnInit();
		}

		private void btnTeamEditor_ClosedUp(object sender, EventArgs e)
		{
			if (!saveTeamEditorOnClose)
			{
				// Restored here so that the Cancel choice applies to this close only.
				saveTeamEditorOnClose = true;
				return;
			}

			// don't save if no Activity
			if (!Util.IsRowThere(activity))
			{
				return;
			}

			// The two role lists go in the same positions as the contributors and observers passed
			// by Init.
			teb.Init(dropdownTeamEditor.GetTeamMembersByRole(true), 
				dropdownTeamEditor.GetTeamMembersByRole(false),
				activity,
				false);
		}

		private void btnTeamEditor_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A null list cancels the popup. Otherwise the editor is filled from the box's
			// contacts, with alwaysAddMe set.
			ArrayList contacts = teb.GetContactsInRoles(true, false);
			if (contacts == null)
			{
				e.Cancel = true;
				return;
			}
			dropdownTeamEditor.Init(contacts, activity);
		}

		private void teb_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys keyCode = e.KeyCode;

			if (keyCode == Keys.Enter)
			{
				// Only with EnterCausesSave set is Enter consumed and a save run that allows user
				// correction; otherwise the key reaches the box unchanged.
				if (enterCausesSave)
				{
					e.Handled = true;
					SaveSharing(true);
				}
			}
		}
	}
}
