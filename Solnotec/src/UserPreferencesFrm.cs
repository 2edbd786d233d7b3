/*
 * Declares the fields and constructors of a tabbed preferences Form. Most fields are Infragistics
 * editors, labels, group boxes and tab pages. A few plain fields hold state: a notes font and
 * colour, e-mail client profiles, a client name, an index and a click flag. Construction runs
 * InitializeComponent first. The Page overload then selects one tab by its position in tabCtl, so
 * it depends on that call having built the tabs. Dispose passes straight through to the base Form.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using System.Resources;
using Microsoft.Win32;
using FirebirdSql.Data.FirebirdClient;
using IWshRuntimeLibrary;


using System.ComponentModel;

using Solnotec.WebProxy;

namespace Solnotec
{
	public partial class UserPreferencesFrm : System.Windows.Forms.Form
	{
        #region Constants

        /// <summary>
        /// A const string is compiled into every place in this assembly that uses it, so changing
        /// it means rebuilding those uses.
        /// </summary>
        const string msOutlookHive = @"Microsoft Outlook";

        #endregion //Constants

        #region Private members

        private Font notesFont = null;
        /// <summary>
        /// Color is a value type, so until it is assigned this holds Color.Empty rather than null.
        /// notesFont, being a reference, starts as null.
        /// </summary>
        private Color notesColor;

        /// <summary>
        /// A bool field starts as false until something assigns it, so anything reading it before
        /// then sees false.
        /// </summary>
        private bool runningFromU3;

        /// <summary>
        /// These control fields are null until they are assigned, so touching them before
        /// InitializeComponent has run in the constructor throws a NullReferenceException.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        /// <summary>
        /// The Page constructor looks up tabs in this control's Tabs collection by position, so the
        /// order of its tabs fixes which page each Page value opens.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabCtl;
        private Infragistics.Win.UltraWinListBar.UltraListBar lbarSelector;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkToolbar;
        private ContactInfoCtl contactInfoCtl;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet rdoOnMyPlate;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbMyRole;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnableAutoSync;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private System.Windows.Forms.RichTextBox rtfNoteSample;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbDragDropRole;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSyncOnStart;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkBackupOnStart;
        private Infragistics.Win.Misc.UltraButton btnChangeFont;
        private Infragistics.Win.Misc.UltraLabel ultraLabel16;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbImportance;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox5;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox6;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox7;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox8;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox9;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox10;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox11;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet rdActListShow;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkBackupOnExit;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkStartWithWindows;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSyncOnExit;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numEdLineCheckInterval;
        private Infragistics.Win.Misc.UltraLabel lblSeconds;
        private Infragistics.Win.Misc.UltraLabel lblLineCheckInterval;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbSearchOn;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox13;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSearchOthersNotes;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSearchOthersActivities;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSubsInheritSuperActivities;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        private Infragistics.Win.Misc.UltraLabel ultraLabel15;
        private Infragistics.Win.Misc.UltraLabel ultraLabel17;
        private Infragistics.Win.Misc.UltraLabel ultraLabel18;
        private Infragistics.Win.Misc.UltraLabel ultraLabel19;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet rdoStartWindowMode;
        private Infragistics.Win.Misc.UltraLabel ultraLabel20;
        private Infragistics.Win.Misc.UltraButton btnApply;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOK;
        private System.Windows.Forms.LinkLabel lnkResetAll;
        private Infragistics.Win.Misc.UltraLabel ultraLabel21;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.Misc.UltraButton btnResetMsgBoxes;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
        private Infragistics.Win.Misc.UltraLabel ultraLabel23;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox17;
        private ProxyConfigCtl proxyConfigCtl;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkNameColumnAutoEdit;
        private Infragistics.Win.Misc.UltraButton btnBrowse;
        private Infragistics.Win.Misc.UltraLabel ultraLabel24;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor edBackupFolder;
        private Infragistics.Win.Misc.UltraLabel ultraLabel25;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet rdoBackupLocation;
        /// <summary>
        /// A standard ErrorProvider shows an icon beside a control once SetError gives that control
        /// non-empty text. Setting the text back to empty removes the icon.
        /// </summary>
        private System.Windows.Forms.ErrorProvider error;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl10;
        private Infragistics.Win.Misc.UltraLabel ultraLabel26;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowEmails;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox18;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox12;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkUseEmailImportance;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox14;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkLoadEmailsAtStart;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbEmailClients;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbEmailProfiles;
        private Infragistics.Win.Misc.UltraLabel lblEmailProfiles;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl11;
        private Infragistics.Win.Misc.UltraLabel ultraLabel28;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optTasksSyncMode;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl12;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSoundsEnabled;
        private Infragistics.Win.Misc.UltraLabel ultraLabel29;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkReminderSoundsEnabled;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox20;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowWatermarks;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox21;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkDrawVerticalDividers;
        private Infragistics.Win.Misc.UltraLabel lblEmailClients;
		/// <summary>
		/// These fields use tab indentation, but they are declared and typed exactly like the
		/// control fields above and are null until assigned.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkStartCalCtl;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet rdoNotesPrivacy;
		private Infragistics.Win.Misc.UltraLabel ultraLabel27;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet rdoNotesSharedActivityPrivacy;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox15;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkAutoResolveFileAttachment;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkNewActivityOnClick;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkNewNoteOnClick;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowEmailBodyInTooltip;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optDeleteOnOutlookSyncDelete;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkBackupHourly;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkBackupDaily;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkBackupWeekly;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox22;
		private Infragistics.Win.Misc.UltraLabel ultraLabel22;
		private Infragistics.Win.Misc.UltraLabel ultraLabel30;
		private Infragistics.Win.Misc.UltraButton btnClearSyncHistory;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbDragDropMyRole;
		private Infragistics.Win.Misc.UltraLabel ultraLabel7;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkNewNoteInEditor;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created together with the form, so it is never null, even before any e-mail client has
        /// been looked at. currentProfiles, by contrast, starts as null and must be checked before
        /// use.
        /// </summary>
        private Hashtable emailClientProfiles = new Hashtable();
        private IList currentProfiles = null;
		/// <summary>
		/// Unlike emailClientProfiles above, these fields have no initializer and stay null until
		/// assigned.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel ultraLabel31;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numDefaultSnoozeDays;
        private LicenseControl licenseControl2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowCalendar;
        /// <summary>
        /// Starts as null rather than empty, so any comparison with it has to allow for null.
        /// </summary>
        private string lastMapiClient;
        /// <summary>
        /// The explicit 0 is the same as the int default, so the field starts at the first index
        /// either way.
        /// </summary>
        private int prevIndex = 0;
        /// <summary>
        /// Starts as true, the opposite of the bool default, so code that checks it sees true until
        /// something sets it false.
        /// </summary>
        private bool userClick = true;

        #endregion //Private members

        #region Construction and destruction

        /// <summary>
        /// The Page overload chains to this constructor, so the controls exist before that overload
        /// runs.
        /// </summary>
        public UserPreferencesFrm()
		{  
			// Builds every control and tab page declared below. Any constructor that touches a
			// control must run after this call.
			InitializeComponent();
		}

        /// <summary>
        /// Chains to the parameterless constructor first, because InitializeComponent must create
        /// tabCtl and its tabs before a tab can be selected. Selecting the tab here makes it the
        /// page shown when the dialog first appears.
        /// </summary>
        public UserPreferencesFrm(Page pg) : this()
        {
            // The Page value is cast straight to a tab index, so the Page members must keep the
            // same order as the tabs in tabCtl. A value outside the tab range throws when the
            // dialog is built, and adding or reordering tabs shifts which page each value opens.
            this.tabCtl.Tabs[(int)pg].Selected = true;
        }
		#endregion //Construction and destruction

        #region Dispose

        /// <summary>
        /// Called with disposing true from Dispose() and false from the finalizer. The flag is
        /// passed on unchanged, so the base Form decides what to release in each case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {            

            // Child controls added to the form are released by the base Form.Dispose.
            base.Dispose(disposing);
        }

        #endregion //Dispose
    }
}
