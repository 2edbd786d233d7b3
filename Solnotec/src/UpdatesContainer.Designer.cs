using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Soap;

namespace Solnotec
{
    public class UpdatesContainer : UserControl
    {
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.Panel panelBottom;
        internal ActivityDetailsPanel activityDetails;
		
		#region Fields

		private bool isInitialized;
		internal UpdatesList updatesList;
        private Infragistics.Win.UltraWinDock.DockablePaneBase tab = null;

		#endregion

        internal bool IsInitialized
        {
            get { return isInitialized; }
        }
        
        #region Constructors

        public UpdatesContainer()
        {
            InitializeComponent();
        }

        #endregion
        internal void Init(Infragistics.Win.UltraWinDock.DockablePaneBase tab)
        {
            if (!isInitialized)
            {
                this.tab = tab;
                isInitialized = true;

                splitter.BackColor = App.MainForm.mainFormDockManager.SplitterBarAppearance.BackColor;
                splitter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

                activityDetails.Init(tab);
                activityDetails.AllowDescriptionNavigation = true;
                updatesList.Init(activityDetails, UpdatesList.UpdateFilter.All);
            }
        }

        #region Designer generated code

        private System.ComponentModel.Container components = null;
        private int topPanelHeight = 200;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != this.components)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.updatesList = new UpdatesList();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.activityDetails = new ActivityDetailsPanel();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.updatesList);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(656, 200);
            this.panelTop.TabIndex = 0;
            // 
            // updatesList
            // 
            this.updatesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.updatesList.Location = new System.Drawing.Point(0, 0);
            this.updatesList.Name = "updatesList";
            this.updatesList.Size = new System.Drawing.Size(656, 200);
            this.updatesList.TabIndex = 0;
            // 
            // splitter
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter.Location = new System.Drawing.Point(0, 200);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(656, 8);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new SplitterEventHandler(splitter_SplitterMoved);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.activityDetails);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 208);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(656, 224);
            this.panelBottom.TabIndex = 2;
            // 
            // activityDetails
            // 
            this.activityDetails.BackColor = System.Drawing.SystemColors.Control;
            this.activityDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activityDetails.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.activityDetails.Location = new System.Drawing.Point(0, 0);
            this.activityDetails.Name = "activityDetails";
            this.activityDetails.PanelName = "Updates";
            this.activityDetails.ShowCrumb = true;
            this.activityDetails.ShowTeam = true;
            this.activityDetails.Size = new System.Drawing.Size(656, 224);
            this.activityDetails.TabIndex = 0;
            // 
            // UpdatesContainer
            // 
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.panelTop);
            this.Name = "UpdatesContainer";
            this.Size = new System.Drawing.Size(656, 432);
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

        [AppSetting(DefaultValue = 215, ObjectId = "Updates")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TopPanelHeight
        {
            get { return topPanelHeight; }
            set { panelTop.Height = topPanelHeight = value; }
        }

        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            this.topPanelHeight = this.panelTop.Height;
        }
    }
}
