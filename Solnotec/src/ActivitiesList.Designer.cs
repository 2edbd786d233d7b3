namespace Solnotec
{
    partial class ActivitiesList
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar Start_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Standard");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool newActivityButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("New");
            Infragistics.Win.UltraWinToolbars.ButtonTool deleteActivityButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool ShareSelected = new Infragistics.Win.UltraWinToolbars.ButtonTool("ShareSelected");
            Infragistics.Win.UltraWinToolbars.ButtonTool createSubActivityButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Create Sub-Activity");
            Infragistics.Win.UltraWinToolbars.StateButtonTool ListModeButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ListMode", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool TreeModeButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("TreeMode", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool ExpandAllButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand All");
            Infragistics.Win.UltraWinToolbars.ButtonTool CollapseAllButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse All");
            Infragistics.Win.UltraWinToolbars.ButtonTool ProjectFilterButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ProjectFilter");
            Infragistics.Win.UltraWinToolbars.LabelTool spacer = new Infragistics.Win.UltraWinToolbars.LabelTool("spacer");
            Infragistics.Win.UltraWinToolbars.LabelTool spacer2 = new Infragistics.Win.UltraWinToolbars.LabelTool("spacer2");
            Infragistics.Win.UltraWinToolbars.StateButtonTool MyActivitiesOnlyButton = new Infragistics.Win.UltraWinToolbars.StateButtonTool("My Activities", "");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool teamButton = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contacts");
            Infragistics.Win.UltraWinToolbars.ButtonTool FindButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("FindButton");
            Infragistics.Win.UltraWinToolbars.ComboBoxTool FindText = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Text to find");
            Infragistics.Win.UltraWinToolbars.LabelTool ViewsLabel = new Infragistics.Win.UltraWinToolbars.LabelTool("Views:");
            Infragistics.Win.UltraWinToolbars.ButtonTool UnFilterButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("UnFilter");
            Infragistics.Win.UltraWinToolbars.ButtonTool OnMyPlateFilterButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("On My Plate");
            Infragistics.Win.UltraWinToolbars.ButtonTool FilterDueTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("Due");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool CustomViewFilterPopupControlContainerTool = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("Filter");
            Infragistics.Win.UltraWinToolbars.ComboBoxTool FiltersComboBox = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Filters");
            Infragistics.Win.UltraWinToolbars.UltraToolbar Start_Toolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Start");
            Infragistics.Win.UltraWinToolbars.UltraToolbar Importance_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Importance");
            Infragistics.Win.UltraWinToolbars.UltraToolbar Status_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Status");
            Infragistics.Win.UltraWinToolbars.UltraToolbar TimeFrame_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("TimeFrame");
            Infragistics.Win.Appearance appearance104 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance103 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool newActivityButton_New = new Infragistics.Win.UltraWinToolbars.ButtonTool("New");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Solnotec.ActivitiesList));
            Infragistics.Win.UltraWinToolbars.ButtonTool deleteActivityButton_Delete = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool importance_MustDo = new Infragistics.Win.UltraWinToolbars.ButtonTool("Must Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool importance_ShouldDo = new Infragistics.Win.UltraWinToolbars.ButtonTool("Should Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool importance_WantToDo = new Infragistics.Win.UltraWinToolbars.ButtonTool("Want To Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool importance_NoImportance = new Infragistics.Win.UltraWinToolbars.ButtonTool("No Importance");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ImportanceSelectorPopupMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ImportanceSelector");
            Infragistics.Win.UltraWinToolbars.ButtonTool importance_MustDo1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Must Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool importance_ShouldDo1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Should Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool importance_WantToDo1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Want To Do");
            Infragistics.Win.UltraWinToolbars.ButtonTool importance_NoImportance1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("No Importance");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool StatusSelectorPopupMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("StatusSelector");
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Active = new Infragistics.Win.UltraWinToolbars.ButtonTool("Active");
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Pending = new Infragistics.Win.UltraWinToolbars.ButtonTool("Pending");
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Completed = new Infragistics.Win.UltraWinToolbars.ButtonTool("Completed");
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Canceled = new Infragistics.Win.UltraWinToolbars.ButtonTool("Canceled");
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Filed = new Infragistics.Win.UltraWinToolbars.ButtonTool("Filed");
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Active1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Active");
            Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Pending1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Pending");
            Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Completed1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Completed");
            Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Canceled1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Canceled");
            Infragistics.Win.Appearance appearance72 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool status_Filed1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Filed");
            Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ComboBoxTool FindText_ComboBox = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Text to find");
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(0);
            Infragistics.Win.UltraWinToolbars.ButtonTool FindButton_Find = new Infragistics.Win.UltraWinToolbars.ButtonTool("FindButton");
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance92 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool ListModeButton_ListMode = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ListMode", "");
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool TreeModeButton_TreeMode = new Infragistics.Win.UltraWinToolbars.StateButtonTool("TreeMode", "");
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ProjectFilterButton_ProjectFilter = new Infragistics.Win.UltraWinToolbars.ButtonTool("ProjectFilter");
            Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ComboBoxTool FiltersComboBox_Filters = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Filters");
            Infragistics.Win.ValueList valueList2 = new Infragistics.Win.ValueList(0);
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool CustomViewFilterPopupControlContainerTool_Filter = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("Filter");
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool OnMyPlateFilterButton_OnMyPlate = new Infragistics.Win.UltraWinToolbars.ButtonTool("On My Plate");
            Infragistics.Win.Appearance appearance101 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool UnFilterButton_UnFilter = new Infragistics.Win.UltraWinToolbars.ButtonTool("UnFilter");
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool FilterDueTool_FilterDue = new Infragistics.Win.UltraWinToolbars.ButtonTool("Due");
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ExpandAllButton_ExpandAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand All");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool CollapseAllButton_CollapseAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse All");
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool ContactsRowSelectorLabel = new Infragistics.Win.UltraWinToolbars.LabelTool("Contact:");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool RowContextMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("RowContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_AddSuper = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AddSuper");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_AddPeer = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AddPeer");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_AddSub = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AddSub");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Delete = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_OnMyPlate = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_OnMyPlate");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Snooze = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Snooze");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_OffMyPlate = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_OffMyPlate");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool Row_SubActivities = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Row_SubActivities");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_MakeRoot = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_MakeRoot");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Promote = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Promote");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Demote = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Demote");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_CreateLinkedPrivateNote = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_CreateLinkedPrivateNote");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_CreateLinkedPublicNote = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_CreateLinkedPublicNote");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_AttachShortcutToFile = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AttachShortcutToFile");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Share = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Share");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_GoToMyVersion = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_GoToMyVersion");
            Infragistics.Win.UltraWinToolbars.ButtonTool HeaderSelector_AddColumns = new Infragistics.Win.UltraWinToolbars.ButtonTool("Header_ChooseColumnsToShow");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_AddSub1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AddSub");
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Delete1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Delete");
            Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool Row_SubActivities_Status = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Row_SubActivities_Status");
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Active = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Active");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Pending = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Pending");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Completed = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Completed");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Canceled = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Canceled");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Filed = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Filed");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool Row_SubActivities_Importance = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Row_SubActivities_Importance");
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Importance_Must = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Importance_Must");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Importance_Should = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Importance_Should");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Importance_Want = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Importance_Want");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Importance_None = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Importance_None");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool Row_SubActivities_OnMyPlate = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Row_SubActivities_OnMyPlate");
            Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_OnMyPlate_On = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_OnMyPlate_On");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_OnMyPlate_Off = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_OnMyPlate_Off");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Active1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Active");
            Infragistics.Win.Appearance appearance85 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Pending1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Pending");
            Infragistics.Win.Appearance appearance87 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Completed1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Completed");
            Infragistics.Win.Appearance appearance88 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Canceled1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Canceled");
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Status_Filed1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Status_Filed");
            Infragistics.Win.Appearance appearance90 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Importance_Must1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Importance_Must");
            Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Importance_Should1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Importance_Should");
            Infragistics.Win.Appearance appearance115 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Importance_Want1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Importance_Want");
            Infragistics.Win.Appearance appearance102 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_Importance_None1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_Importance_None");
            Infragistics.Win.Appearance appearance108 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_OnMyPlate_On1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_OnMyPlate_On");
            Infragistics.Win.Appearance appearance105 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_SubActivities_OnMyPlate_Off1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_SubActivities_OnMyPlate_Off");
            Infragistics.Win.Appearance appearance106 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Snooze1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Snooze");
            Infragistics.Win.Appearance appearance107 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_MakeRoot1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_MakeRoot");
            Infragistics.Win.Appearance appearance117 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Share1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Share");
            Infragistics.Win.Appearance appearance109 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_AddSuper1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AddSuper");
            Infragistics.Win.Appearance appearance110 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_CreateLinkedPublicNote1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_CreateLinkedPublicNote");
            Infragistics.Win.Appearance appearance111 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_CreateLinkedPrivateNote1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_CreateLinkedPrivateNote");
            Infragistics.Win.Appearance appearance112 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool Row_SubActivities1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Row_SubActivities");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool Row_SubActivities_Importance1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Row_SubActivities_Importance");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool Row_SubActivities_OnMyPlate1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Row_SubActivities_OnMyPlate");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool Row_SubActivities_Status1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Row_SubActivities_Status");
            Infragistics.Win.UltraWinToolbars.LabelTool ViewsLabel1 = new Infragistics.Win.UltraWinToolbars.LabelTool("Views:");
            Infragistics.Win.UltraWinToolbars.ButtonTool ShareSelected_Share = new Infragistics.Win.UltraWinToolbars.ButtonTool("ShareSelected");
            Infragistics.Win.Appearance appearance100 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool HeaderSelector_AddColumns1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Header_ChooseColumnsToShow");
            Infragistics.Win.UltraWinToolbars.LabelTool teamButton_Contacts = new Infragistics.Win.UltraWinToolbars.LabelTool("ContactsIcon");
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool teamButton_TeamPopup = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contacts");
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool MyActivitiesOnlyButton_MyActivitiesOnly = new Infragistics.Win.UltraWinToolbars.StateButtonTool("My Activities", "");
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_GoToMyVersion1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_GoToMyVersion");
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool spacer3 = new Infragistics.Win.UltraWinToolbars.LabelTool("spacer");
            Infragistics.Win.UltraWinToolbars.LabelTool spacer21 = new Infragistics.Win.UltraWinToolbars.LabelTool("spacer2");
            Infragistics.Win.UltraWinToolbars.ButtonTool createSubActivityButton_CreateSub = new Infragistics.Win.UltraWinToolbars.ButtonTool("Create Sub-Activity");
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_OnMyPlate1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_OnMyPlate");
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_OffMyPlate1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_OffMyPlate");
            Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Promote1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Promote");
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_Demote1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_Demote");
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_AttachShortcutToFile1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AttachShortcutToFile");
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool TeamEditorPCC = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("TeamEditorPCC");
            Infragistics.Win.UltraWinToolbars.ButtonTool Row_AddPeer1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Row_AddPeer");
            Infragistics.Win.Appearance appearance82 = new Infragistics.Win.Appearance();
            this.dropdownTeamEditor = new Solnotec.TeamEditor();
            this.grid = new Solnotec.UltraGridEx();
            this.activitiesListToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._ActivitiesList_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivitiesList_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivitiesList_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivitiesList_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.headerToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.rowToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cellToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.activitiesListToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // dropdownTeamEditor
            // 
            this.dropdownTeamEditor.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Solid;
            this.dropdownTeamEditor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dropdownTeamEditor.GroupAppearance = appearance3;
            this.dropdownTeamEditor.Location = new System.Drawing.Point(160, 72);
            this.dropdownTeamEditor.Name = "dropdownTeamEditor";
            this.dropdownTeamEditor.Size = new System.Drawing.Size(264, 368);
            this.dropdownTeamEditor.TabIndex = 5;
            this.dropdownTeamEditor.Visible = false;
            // 
            // grid
            // 
            this.grid.ColorBetweeRowIndicator = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.grid.ColorShadowRow = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.activitiesListToolbarsManager.SetContextMenuUltra(this.grid, "RowContextMenu");
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 53);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(880, 475);
            this.grid.TabIndex = 0;
            // 
            // activitiesListToolbarsManager
            // 
            this.activitiesListToolbarsManager.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;
            this.activitiesListToolbarsManager.DesignerFlags = 1;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            this.activitiesListToolbarsManager.DockAreaAppearance = appearance8;
            this.activitiesListToolbarsManager.DockWithinContainer = this;
            this.activitiesListToolbarsManager.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.activitiesListToolbarsManager.LockToolbars = true;
            this.activitiesListToolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.activitiesListToolbarsManager.ShowFullMenusDelay = 500;
            this.activitiesListToolbarsManager.ShowQuickCustomizeButton = false;
            this.activitiesListToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.OfficeXP;
            Start_Toolbar.DockedColumn = 0;
            Start_Toolbar.DockedRow = 0;
            Start_Toolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            Start_Toolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            Start_Toolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            Start_Toolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            Start_Toolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            Start_Toolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance11.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            Start_Toolbar.Settings.Appearance = appearance11;
            Start_Toolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            Start_Toolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Standard;
            Start_Toolbar.Text = "Standard";
            ListModeButton.InstanceProps.IsFirstInGroup = true;
            ProjectFilterButton.InstanceProps.IsFirstInGroup = true;
            FindButton.InstanceProps.IsFirstInGroup = true;
            ViewsLabel.InstanceProps.IsFirstInGroup = true;
            Start_Toolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            newActivityButton,
            deleteActivityButton,
            ShareSelected,
            createSubActivityButton,
            ListModeButton,
            TreeModeButton,
            ExpandAllButton,
            CollapseAllButton,
            ProjectFilterButton,
            spacer,
            spacer2,
            MyActivitiesOnlyButton,
            teamButton,
            FindButton,
            FindText,
            ViewsLabel,
            UnFilterButton,
            OnMyPlateFilterButton,
            FilterDueTool,
            CustomViewFilterPopupControlContainerTool,
            FiltersComboBox});
            Start_Toolbar1.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
            Start_Toolbar1.FloatingLocation = new System.Drawing.Point(1778, 249);
            Start_Toolbar1.FloatingSize = new System.Drawing.Size(102, 24);
            Start_Toolbar1.ShowInToolbarList = false;
            Start_Toolbar1.Text = "Start";
            Start_Toolbar1.Visible = false;
            Importance_Toolbar.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
            Importance_Toolbar.FloatingLocation = new System.Drawing.Point(1778, 249);
            Importance_Toolbar.FloatingSize = new System.Drawing.Size(102, 24);
            Importance_Toolbar.ShowInToolbarList = false;
            Importance_Toolbar.Text = "Importance";
            Importance_Toolbar.Visible = false;
            Status_Toolbar.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
            Status_Toolbar.FloatingLocation = new System.Drawing.Point(378, 249);
            Status_Toolbar.FloatingSize = new System.Drawing.Size(102, 24);
            Status_Toolbar.ShowInToolbarList = false;
            Status_Toolbar.Text = "Status";
            Status_Toolbar.Visible = false;
            TimeFrame_Toolbar.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
            TimeFrame_Toolbar.FloatingLocation = new System.Drawing.Point(378, 249);
            TimeFrame_Toolbar.FloatingSize = new System.Drawing.Size(102, 24);
            TimeFrame_Toolbar.ShowInToolbarList = false;
            TimeFrame_Toolbar.Text = "TimeFrame";
            TimeFrame_Toolbar.Visible = false;
            this.activitiesListToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            Start_Toolbar,
            Start_Toolbar1,
            Importance_Toolbar,
            Status_Toolbar,
            TimeFrame_Toolbar});
            this.activitiesListToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.activitiesListToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.activitiesListToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.activitiesListToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.activitiesListToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.activitiesListToolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance104.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            appearance104.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this.activitiesListToolbarsManager.ToolbarSettings.Appearance = appearance104;
            this.activitiesListToolbarsManager.ToolbarSettings.BorderStyleDocked = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance103.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance103.TextHAlignAsString = "Left";
            this.activitiesListToolbarsManager.ToolbarSettings.ToolAppearance = appearance103;
            appearance13.Image = ((object)(resources.GetObject("appearance6.Image")));
            newActivityButton_New.SharedProps.AppearancesSmall.Appearance = appearance13;
            newActivityButton_New.SharedProps.Caption = "New";
            newActivityButton_New.SharedProps.Category = "Main";
            newActivityButton_New.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            newActivityButton_New.SharedProps.ToolTipText = "Create New Activity (Ctrl+N)";
            appearance5.Image = ((object)(resources.GetObject("appearance7.Image")));
            deleteActivityButton_Delete.SharedProps.AppearancesSmall.Appearance = appearance5;
            deleteActivityButton_Delete.SharedProps.Caption = "Delete";
            deleteActivityButton_Delete.SharedProps.Category = "Main";
            deleteActivityButton_Delete.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            deleteActivityButton_Delete.SharedProps.ToolTipText = "Delete the selected activity (Del)";
            importance_MustDo.SharedProps.Caption = "Must Do";
            importance_MustDo.SharedProps.Category = "Importances";
            importance_MustDo.SharedProps.ShowInCustomizer = false;
            importance_MustDo.Tag = 3;
            importance_ShouldDo.SharedProps.Caption = "Should Do";
            importance_ShouldDo.SharedProps.Category = "Importances";
            importance_ShouldDo.SharedProps.ShowInCustomizer = false;
            importance_ShouldDo.Tag = 2;
            importance_WantToDo.SharedProps.Caption = "Want To Do";
            importance_WantToDo.SharedProps.Category = "Importances";
            importance_WantToDo.SharedProps.ShowInCustomizer = false;
            importance_WantToDo.Tag = 1;
            importance_NoImportance.SharedProps.Caption = "None";
            importance_NoImportance.SharedProps.Category = "Importances";
            importance_NoImportance.SharedProps.ShowInCustomizer = false;
            importance_NoImportance.Tag = 0;
            ImportanceSelectorPopupMenu.SharedProps.Caption = "ImportanceSelector";
            ImportanceSelectorPopupMenu.SharedProps.Category = "Importances";
            ImportanceSelectorPopupMenu.SharedProps.ShowInCustomizer = false;
            ImportanceSelectorPopupMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            importance_MustDo1,
            importance_ShouldDo1,
            importance_WantToDo1,
            importance_NoImportance1});
            status_Active1.SharedProps.Caption = "Active";
            status_Active1.SharedProps.Category = "Statuses";
            status_Active1.SharedProps.ShowInCustomizer = false;
            status_Pending1.SharedProps.Caption = "Pending";
            status_Pending1.SharedProps.Category = "Statuses";
            status_Pending1.SharedProps.ShowInCustomizer = false;
            status_Completed1.SharedProps.Caption = "Completed";
            status_Completed1.SharedProps.Category = "Statuses";
            status_Completed1.SharedProps.ShowInCustomizer = false;
            status_Canceled1.SharedProps.Caption = "Canceled";
            status_Canceled1.SharedProps.Category = "Statuses";
            status_Canceled1.SharedProps.ShowInCustomizer = false;
            status_Filed1.SharedProps.Caption = "Filed";
            status_Filed1.SharedProps.Category = "Statuses";
            status_Filed1.SharedProps.ShowInCustomizer = false;
            StatusSelectorPopupMenu.SharedProps.Caption = "StatusSelector";
            StatusSelectorPopupMenu.SharedProps.Category = "Statuses";
            StatusSelectorPopupMenu.SharedProps.ShowInCustomizer = false;
            StatusSelectorPopupMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            status_Active,
            status_Pending,
            status_Completed,
            status_Canceled,
            status_Filed});
            appearance68.Image = ((object)(resources.GetObject("appearance8.Image")));
            status_Active1.SharedProps.AppearancesSmall.Appearance = appearance68;
            appearance70.Image = ((object)(resources.GetObject("appearance9.Image")));
            status_Pending1.SharedProps.AppearancesSmall.Appearance = appearance70;
            appearance71.Image = ((object)(resources.GetObject("appearance10.Image")));
            status_Completed1.SharedProps.AppearancesSmall.Appearance = appearance71;
            appearance72.Image = ((object)(resources.GetObject("appearance11.Image")));
            status_Canceled1.SharedProps.AppearancesSmall.Appearance = appearance72;
            appearance73.Image = ((object)(resources.GetObject("appearance12.Image")));
            status_Filed1.SharedProps.AppearancesSmall.Appearance = appearance73;
            FindText_ComboBox.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            FindText_ComboBox.SharedProps.Caption = "Text to find";
            FindText_ComboBox.SharedProps.Category = "Main";
            FindText_ComboBox.SharedProps.ToolTipText = "Type the Text You\'d Like to Find";
            FindText_ComboBox.SharedProps.Visible = false;
            FindText_ComboBox.ValueList = valueList1;
            appearance93.TextHAlignAsString = "Right";
            FindButton_Find.SharedProps.AppearancesLarge.Appearance = appearance93;
            appearance92.Image = ((object)(resources.GetObject("appearance14.Image")));
            FindButton_Find.SharedProps.AppearancesSmall.Appearance = appearance92;
            FindButton_Find.SharedProps.Caption = "Find:";
            FindButton_Find.SharedProps.Category = "Main";
            FindButton_Find.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            FindButton_Find.SharedProps.ToolTipText = "Find an Activity in the Currently-Shown List";
            FindButton_Find.SharedProps.Visible = false;
            appearance95.Image = ((object)(resources.GetObject("appearance15.Image")));
            ListModeButton_ListMode.SharedProps.AppearancesSmall.Appearance = appearance95;
            ListModeButton_ListMode.SharedProps.Caption = "List";
            ListModeButton_ListMode.SharedProps.Category = "ModeButtons";
            ListModeButton_ListMode.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            ListModeButton_ListMode.SharedProps.ToolTipText = "View as a list";
            appearance97.Image = ((object)(resources.GetObject("appearance16.Image")));
            TreeModeButton_TreeMode.SharedProps.AppearancesSmall.Appearance = appearance97;
            TreeModeButton_TreeMode.SharedProps.Caption = "Outline";
            TreeModeButton_TreeMode.SharedProps.Category = "ModeButtons";
            TreeModeButton_TreeMode.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            TreeModeButton_TreeMode.SharedProps.ToolTipText = "View as an indented outline";
            appearance99.Image = ((object)(resources.GetObject("appearance17.Image")));
            ProjectFilterButton_ProjectFilter.SharedProps.AppearancesSmall.Appearance = appearance99;
            ProjectFilterButton_ProjectFilter.SharedProps.Caption = "Focus On Project";
            ProjectFilterButton_ProjectFilter.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            ProjectFilterButton_ProjectFilter.SharedProps.ToolTipText = "Show only the selected project and its sub-activities";
            FiltersComboBox_Filters.SharedProps.Caption = "Filters";
            FiltersComboBox_Filters.SharedProps.ToolTipText = "Select a Saved Custom View";
            FiltersComboBox_Filters.SharedProps.Visible = false;
            FiltersComboBox_Filters.ValueList = valueList2;
            CustomViewFilterPopupControlContainerTool_Filter.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Standard;
            appearance65.Image = ((object)(resources.GetObject("appearance18.Image")));
            CustomViewFilterPopupControlContainerTool_Filter.SharedProps.AppearancesSmall.Appearance = appearance65;
            CustomViewFilterPopupControlContainerTool_Filter.SharedProps.Caption = "Customize";
            CustomViewFilterPopupControlContainerTool_Filter.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            CustomViewFilterPopupControlContainerTool_Filter.SharedProps.ToolTipText = "Create or Change Custom View";
            CustomViewFilterPopupControlContainerTool_Filter.SharedProps.Visible = false;
            appearance101.Image = ((object)(resources.GetObject("appearance19.Image")));
            OnMyPlateFilterButton_OnMyPlate.SharedProps.AppearancesSmall.Appearance = appearance101;
            OnMyPlateFilterButton_OnMyPlate.SharedProps.Caption = "On My Plate";
            OnMyPlateFilterButton_OnMyPlate.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            OnMyPlateFilterButton_OnMyPlate.SharedProps.ToolTipText = "Show Only What\'s On My Plate";
            OnMyPlateFilterButton_OnMyPlate.SharedProps.Visible = false;
            appearance36.Image = ((object)(resources.GetObject("appearance20.Image")));
            UnFilterButton_UnFilter.SharedProps.AppearancesSmall.Appearance = appearance36;
            UnFilterButton_UnFilter.SharedProps.Caption = "Show All";
            UnFilterButton_UnFilter.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            UnFilterButton_UnFilter.SharedProps.ToolTipText = "Show All (Active and Pending Activities)";
            UnFilterButton_UnFilter.SharedProps.Visible = false;
            appearance32.Image = ((object)(resources.GetObject("appearance21.Image")));
            FilterDueTool_FilterDue.SharedProps.AppearancesSmall.Appearance = appearance32;
            FilterDueTool_FilterDue.SharedProps.Caption = "Due";
            FilterDueTool_FilterDue.SharedProps.ToolTipText = "Show Only Activities With a Due Date";
            FilterDueTool_FilterDue.SharedProps.Visible = false;
            appearance1.Image = ((object)(resources.GetObject("appearance22.Image")));
            ExpandAllButton_ExpandAll.SharedProps.AppearancesSmall.Appearance = appearance1;
            ExpandAllButton_ExpandAll.SharedProps.Caption = "Expand All";
            ExpandAllButton_ExpandAll.SharedProps.ToolTipText = "Expand all: Show all sub-activities";
            appearance24.Image = ((object)(resources.GetObject("appearance23.Image")));
            CollapseAllButton_CollapseAll.SharedProps.AppearancesSmall.Appearance = appearance24;
            CollapseAllButton_CollapseAll.SharedProps.Caption = "Collapse All";
            CollapseAllButton_CollapseAll.SharedProps.ToolTipText = "Collapse all: Hide all sub-activities";
            ContactsRowSelectorLabel.SharedProps.Caption = "For:";
            ContactsRowSelectorLabel.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            RowContextMenu.SharedProps.Caption = "RowContextMenu";
            RowContextMenu.SharedProps.Category = "RowContextMenu";
            Row_OnMyPlate.InstanceProps.IsFirstInGroup = true;
            Row_MakeRoot.InstanceProps.IsFirstInGroup = true;
            Row_CreateLinkedPrivateNote.InstanceProps.IsFirstInGroup = true;
            Row_Share.InstanceProps.IsFirstInGroup = true;
            RowContextMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            Row_AddSuper,
            Row_AddPeer,
            Row_AddSub,
            Row_Delete,
            Row_OnMyPlate,
            Row_Snooze,
            Row_OffMyPlate,
            Row_SubActivities,
            Row_MakeRoot,
            Row_Promote,
            Row_Demote,
            Row_CreateLinkedPrivateNote,
            Row_CreateLinkedPublicNote,
            Row_AttachShortcutToFile,
            Row_Share,
            Row_GoToMyVersion,
            HeaderSelector_AddColumns});
            appearance81.Image = ((object)(resources.GetObject("appearance24.Image")));
            Row_AddSub1.SharedProps.AppearancesSmall.Appearance = appearance81;
            Row_AddSub1.SharedProps.Caption = "Create Sub-Activity (Subtask) [Ctrl+Enter]";
            Row_AddSub1.SharedProps.Category = "RowContextMenu";
            appearance75.Image = ((object)(resources.GetObject("appearance25.Image")));
            Row_Delete1.SharedProps.AppearancesSmall.Appearance = appearance75;
            Row_Delete1.SharedProps.Caption = "Delete";
            Row_Delete1.SharedProps.Category = "RowContextMenu";
            Row_Delete1.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
            Row_Delete1.SharedProps.ToolTipText = "Delete Activity";
            appearance79.Image = ((object)(resources.GetObject("appearance26.Image")));
            Row_SubActivities_Status.SharedProps.AppearancesSmall.Appearance = appearance79;
            Row_SubActivities_Status.SharedProps.Caption = "Status:";
            Row_SubActivities_Status.SharedProps.Category = "RowContextMenu";
            Row_SubActivities_Status.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            Row_SubActivities_Status_Active,
            Row_SubActivities_Status_Pending,
            Row_SubActivities_Status_Completed,
            Row_SubActivities_Status_Canceled,
            Row_SubActivities_Status_Filed});
            appearance80.Image = ((object)(resources.GetObject("appearance27.Image")));
            Row_SubActivities_Importance.SharedProps.AppearancesSmall.Appearance = appearance80;
            Row_SubActivities_Importance.SharedProps.Caption = "Importance:";
            Row_SubActivities_Importance.SharedProps.Category = "RowContextMenu";
            Row_SubActivities_Importance.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            Row_SubActivities_Importance_Must,
            Row_SubActivities_Importance_Should,
            Row_SubActivities_Importance_Want,
            Row_SubActivities_Importance_None});
            appearance84.Image = ((object)(resources.GetObject("appearance28.Image")));
            Row_SubActivities_OnMyPlate.SharedProps.AppearancesSmall.Appearance = appearance84;
            Row_SubActivities_OnMyPlate.SharedProps.Caption = "On/Off My Plate:";
            Row_SubActivities_OnMyPlate.SharedProps.Category = "RowContextMenu";
            Row_SubActivities_OnMyPlate.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            Row_SubActivities_OnMyPlate_On,
            Row_SubActivities_OnMyPlate_Off});
            appearance85.Image = ((object)(resources.GetObject("appearance29.Image")));
            Row_SubActivities_Status_Active1.SharedProps.AppearancesSmall.Appearance = appearance85;
            Row_SubActivities_Status_Active1.SharedProps.Caption = "Active";
            Row_SubActivities_Status_Active1.SharedProps.Category = "RowContextMenu";
            appearance87.Image = ((object)(resources.GetObject("appearance30.Image")));
            Row_SubActivities_Status_Pending1.SharedProps.AppearancesSmall.Appearance = appearance87;
            Row_SubActivities_Status_Pending1.SharedProps.Caption = "Pending";
            Row_SubActivities_Status_Pending1.SharedProps.Category = "RowContextMenu";
            appearance88.Image = ((object)(resources.GetObject("appearance31.Image")));
            Row_SubActivities_Status_Completed1.SharedProps.AppearancesSmall.Appearance = appearance88;
            Row_SubActivities_Status_Completed1.SharedProps.Caption = "Completed";
            Row_SubActivities_Status_Completed1.SharedProps.Category = "RowContextMenu";
            appearance89.Image = ((object)(resources.GetObject("appearance32.Image")));
            Row_SubActivities_Status_Canceled1.SharedProps.AppearancesSmall.Appearance = appearance89;
            Row_SubActivities_Status_Canceled1.SharedProps.Caption = "Canceled";
            Row_SubActivities_Status_Canceled1.SharedProps.Category = "RowContextMenu";
            appearance90.Image = ((object)(resources.GetObject("appearance33.Image")));
            Row_SubActivities_Status_Filed1.SharedProps.AppearancesSmall.Appearance = appearance90;
            Row_SubActivities_Status_Filed1.SharedProps.Caption = "Filed";
            Row_SubActivities_Status_Filed1.SharedProps.Category = "RowContextMenu";
            appearance91.Image = ((object)(resources.GetObject("appearance34.Image")));
            Row_SubActivities_Importance_Must1.SharedProps.AppearancesSmall.Appearance = appearance91;
            Row_SubActivities_Importance_Must1.SharedProps.Caption = "Must Do";
            Row_SubActivities_Importance_Must1.SharedProps.Category = "RowContextMenu";
            appearance115.Image = ((object)(resources.GetObject("appearance35.Image")));
            Row_SubActivities_Importance_Should1.SharedProps.AppearancesSmall.Appearance = appearance115;
            Row_SubActivities_Importance_Should1.SharedProps.Caption = "Should Do";
            Row_SubActivities_Importance_Should1.SharedProps.Category = "RowContextMenu";
            appearance102.Image = ((object)(resources.GetObject("appearance36.Image")));
            Row_SubActivities_Importance_Want1.SharedProps.AppearancesSmall.Appearance = appearance102;
            Row_SubActivities_Importance_Want1.SharedProps.Caption = "Want To Do";
            Row_SubActivities_Importance_Want1.SharedProps.Category = "RowContextMenu";
            appearance108.Image = ((object)(resources.GetObject("appearance37.Image")));
            Row_SubActivities_Importance_None1.SharedProps.AppearancesSmall.Appearance = appearance108;
            Row_SubActivities_Importance_None1.SharedProps.Caption = "None";
            Row_SubActivities_Importance_None1.SharedProps.Category = "RowContextMenu";
            appearance105.Image = ((object)(resources.GetObject("appearance38.Image")));
            Row_SubActivities_OnMyPlate_On1.SharedProps.AppearancesSmall.Appearance = appearance105;
            Row_SubActivities_OnMyPlate_On1.SharedProps.Caption = "On My Plate";
            Row_SubActivities_OnMyPlate_On1.SharedProps.Category = "RowContextMenu";
            appearance106.Image = ((object)(resources.GetObject("appearance39.Image")));
            Row_SubActivities_OnMyPlate_Off1.SharedProps.AppearancesSmall.Appearance = appearance106;
            Row_SubActivities_OnMyPlate_Off1.SharedProps.Caption = "Off My Plate";
            Row_SubActivities_OnMyPlate_Off1.SharedProps.Category = "RowContextMenu";
            appearance107.Image = ((object)(resources.GetObject("appearance40.Image")));
            Row_Snooze1.SharedProps.AppearancesSmall.Appearance = appearance107;
            Row_Snooze1.SharedProps.Caption = "Snooze...";
            Row_Snooze1.SharedProps.Category = "RowContextMenu";
            appearance117.Image = ((object)(resources.GetObject("appearance41.Image")));
            Row_MakeRoot1.SharedProps.AppearancesSmall.Appearance = appearance117;
            Row_MakeRoot1.SharedProps.Caption = "Set As Top Level (Not Sub-Activity)";
            Row_MakeRoot1.SharedProps.Category = "RowContextMenu";
            appearance109.Image = ((object)(resources.GetObject("appearance42.Image")));
            Row_Share1.SharedProps.AppearancesSmall.Appearance = appearance109;
            Row_Share1.SharedProps.Caption = "Sharing...";
            Row_Share1.SharedProps.Category = "RowContextMenu";
            appearance110.Image = ((object)(resources.GetObject("appearance43.Image")));
            Row_AddSuper1.SharedProps.AppearancesSmall.Appearance = appearance110;
            Row_AddSuper1.SharedProps.Caption = "Create Super-Activity";
            Row_AddSuper1.SharedProps.Category = "RowContextMenu";
            appearance111.Image = ((object)(resources.GetObject("appearance44.Image")));
            Row_CreateLinkedPublicNote1.SharedProps.AppearancesSmall.Appearance = appearance111;
            Row_CreateLinkedPublicNote1.SharedProps.Caption = "Create a Public Note";
            Row_CreateLinkedPublicNote1.SharedProps.Category = "RowContextMenu";
            appearance112.Image = ((object)(resources.GetObject("appearance45.Image")));
            Row_CreateLinkedPrivateNote1.SharedProps.AppearancesSmall.Appearance = appearance112;
            Row_CreateLinkedPrivateNote1.SharedProps.Caption = "Create a Private Note";
            Row_CreateLinkedPrivateNote1.SharedProps.Category = "RowContextMenu";
            Row_SubActivities1.SharedProps.Caption = "Apply to All Sub-Activities:";
            Row_SubActivities1.SharedProps.Category = "RowContextMenu";
            Row_SubActivities1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            Row_SubActivities_Importance1,
            Row_SubActivities_OnMyPlate1,
            Row_SubActivities_Status1});
            ViewsLabel1.SharedProps.Caption = "Views:";
            ViewsLabel1.SharedProps.Category = "Main";
            ViewsLabel1.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ViewsLabel1.SharedProps.Visible = false;
            appearance100.Image = ((object)(resources.GetObject("appearance46.Image")));
            ShareSelected_Share.SharedProps.AppearancesSmall.Appearance = appearance100;
            ShareSelected_Share.SharedProps.Caption = "Sharing...";
            ShareSelected_Share.SharedProps.Category = "Main";
            ShareSelected_Share.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            ShareSelected_Share.SharedProps.Enabled = false;
            ShareSelected_Share.SharedProps.ToolTipText = "Share the Selected Activity, or Change the Current Sharing";
            ShareSelected_Share.SharedProps.Visible = false;
            HeaderSelector_AddColumns1.SharedProps.Caption = "Choose Columns to Show...";
            HeaderSelector_AddColumns1.SharedProps.Category = "RowContextMenu";
            appearance37.Image = ((object)(resources.GetObject("appearance47.Image")));
            appearance37.ImageHAlign = Infragistics.Win.HAlign.Right;
            teamButton_Contacts.SharedProps.AppearancesSmall.Appearance = appearance37;
            teamButton_Contacts.SharedProps.Category = "Main";
            teamButton_Contacts.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            teamButton_Contacts.SharedProps.Enabled = false;
            teamButton_Contacts.SharedProps.Visible = false;
            appearance40.Image = ((object)(resources.GetObject("appearance48.Image")));
            teamButton_TeamPopup.SharedProps.AppearancesSmall.Appearance = appearance40;
            teamButton_TeamPopup.SharedProps.Caption = "<Contact\'s> Activities";
            teamButton_TeamPopup.SharedProps.Category = "Main";
            teamButton_TeamPopup.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            teamButton_TeamPopup.SharedProps.ToolTipText = "Show others\' activities (shared with me) as they appear in their lists";
            appearance56.Image = ((object)(resources.GetObject("appearance49.Image")));
            appearance56.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            MyActivitiesOnlyButton_MyActivitiesOnly.SharedProps.AppearancesSmall.Appearance = appearance56;
            MyActivitiesOnlyButton_MyActivitiesOnly.SharedProps.Caption = "My Activities";
            MyActivitiesOnlyButton_MyActivitiesOnly.SharedProps.Category = "Main";
            MyActivitiesOnlyButton_MyActivitiesOnly.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            MyActivitiesOnlyButton_MyActivitiesOnly.SharedProps.ToolTipText = "Show my activities";
            appearance61.Image = ((object)(resources.GetObject("appearance50.Image")));
            Row_GoToMyVersion1.SharedProps.AppearancesSmall.Appearance = appearance61;
            Row_GoToMyVersion1.SharedProps.Caption = "Go To My Version";
            Row_GoToMyVersion1.SharedProps.Category = "RowContextMenu";
            spacer3.SharedProps.Enabled = false;
            spacer3.SharedProps.Spring = true;
            spacer21.SharedProps.Spring = true;
            appearance57.Image = ((object)(resources.GetObject("appearance51.Image")));
            createSubActivityButton_CreateSub.SharedProps.AppearancesSmall.Appearance = appearance57;
            createSubActivityButton_CreateSub.SharedProps.Caption = "Subtask";
            createSubActivityButton_CreateSub.SharedProps.Category = "Main";
            createSubActivityButton_CreateSub.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            createSubActivityButton_CreateSub.SharedProps.ToolTipText = "Create a sub-activity under the selected activity";
            appearance67.Image = ((object)(resources.GetObject("appearance52.Image")));
            Row_OnMyPlate1.SharedProps.AppearancesSmall.Appearance = appearance67;
            Row_OnMyPlate1.SharedProps.Caption = "Put On My Plate";
            Row_OnMyPlate1.SharedProps.Category = "RowContextMenu";
            appearance62.Image = ((object)(resources.GetObject("appearance53.Image")));
            Row_OffMyPlate1.SharedProps.AppearancesSmall.Appearance = appearance62;
            Row_OffMyPlate1.SharedProps.Caption = "Take Off My Plate";
            Row_OffMyPlate1.SharedProps.Category = "RowContextMenu";
            appearance58.Image = ((object)(resources.GetObject("appearance54.Image")));
            Row_Promote1.SharedProps.AppearancesSmall.Appearance = appearance58;
            Row_Promote1.SharedProps.Caption = "Promote";
            Row_Promote1.SharedProps.Category = "RowContextMenu";
            appearance59.Image = ((object)(resources.GetObject("appearance55.Image")));
            Row_Demote1.SharedProps.AppearancesSmall.Appearance = appearance59;
            Row_Demote1.SharedProps.Caption = "Demote";
            Row_Demote1.SharedProps.Category = "RowContextMenu";
            appearance60.Image = ((object)(resources.GetObject("appearance56.Image")));
            Row_AttachShortcutToFile1.SharedProps.AppearancesSmall.Appearance = appearance60;
            Row_AttachShortcutToFile1.SharedProps.Caption = "Attach Shortcut to a File...";
            Row_AttachShortcutToFile1.SharedProps.Category = "RowContextMenu";
            TeamEditorPCC.Control = this.dropdownTeamEditor;
            TeamEditorPCC.SharedProps.Caption = "TeamEditorPCC";
            appearance82.Image = ((object)(resources.GetObject("appearance57.Image")));
            Row_AddPeer1.SharedProps.AppearancesSmall.Appearance = appearance82;
            Row_AddPeer1.SharedProps.Caption = "Create Peer Activity [Shift+Enter]";
            Row_AddPeer1.SharedProps.Category = "RowContextMenu";
            this.activitiesListToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            newActivityButton_New,
            deleteActivityButton_Delete,
            importance_MustDo,
            importance_ShouldDo,
            importance_WantToDo,
            importance_NoImportance,
            ImportanceSelectorPopupMenu,
            StatusSelectorPopupMenu,
            status_Active1,
            status_Pending1,
            status_Completed1,
            status_Canceled1,
            status_Filed1,
            FindText_ComboBox,
            FindButton_Find,
            ListModeButton_ListMode,
            TreeModeButton_TreeMode,
            ProjectFilterButton_ProjectFilter,
            FiltersComboBox_Filters,
            CustomViewFilterPopupControlContainerTool_Filter,
            OnMyPlateFilterButton_OnMyPlate,
            UnFilterButton_UnFilter,
            FilterDueTool_FilterDue,
            ExpandAllButton_ExpandAll,
            CollapseAllButton_CollapseAll,
            ContactsRowSelectorLabel,
            RowContextMenu,
            Row_AddSub1,
            Row_Delete1,
            Row_SubActivities_Status,
            Row_SubActivities_Importance,
            Row_SubActivities_OnMyPlate,
            Row_SubActivities_Status_Active1,
            Row_SubActivities_Status_Pending1,
            Row_SubActivities_Status_Completed1,
            Row_SubActivities_Status_Canceled1,
            Row_SubActivities_Status_Filed1,
            Row_SubActivities_Importance_Must1,
            Row_SubActivities_Importance_Should1,
            Row_SubActivities_Importance_Want1,
            Row_SubActivities_Importance_None1,
            Row_SubActivities_OnMyPlate_On1,
            Row_SubActivities_OnMyPlate_Off1,
            Row_Snooze1,
            Row_MakeRoot1,
            Row_Share1,
            Row_AddSuper1,
            Row_CreateLinkedPublicNote1,
            Row_CreateLinkedPrivateNote1,
            Row_SubActivities1,
            ViewsLabel1,
            ShareSelected_Share,
            HeaderSelector_AddColumns1,
            teamButton_Contacts,
            teamButton_TeamPopup,
            MyActivitiesOnlyButton_MyActivitiesOnly,
            Row_GoToMyVersion1,
            spacer3,
            spacer21,
            createSubActivityButton_CreateSub,
            Row_OnMyPlate1,
            Row_OffMyPlate1,
            Row_Promote1,
            Row_Demote1,
            Row_AttachShortcutToFile1,
            TeamEditorPCC,
            Row_AddPeer1});
            this.activitiesListToolbarsManager.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _ActivitiesList_Toolbars_Dock_Area_Left
            // 
            this._ActivitiesList_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivitiesList_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._ActivitiesList_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ActivitiesList_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivitiesList_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 53);
            this._ActivitiesList_Toolbars_Dock_Area_Left.Name = "_ActivitiesList_Toolbars_Dock_Area_Left";
            this._ActivitiesList_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 475);
            this._ActivitiesList_Toolbars_Dock_Area_Left.ToolbarsManager = this.activitiesListToolbarsManager;
            // 
            // _ActivitiesList_Toolbars_Dock_Area_Right
            // 
            this._ActivitiesList_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivitiesList_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._ActivitiesList_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ActivitiesList_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivitiesList_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(880, 53);
            this._ActivitiesList_Toolbars_Dock_Area_Right.Name = "_ActivitiesList_Toolbars_Dock_Area_Right";
            this._ActivitiesList_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 475);
            this._ActivitiesList_Toolbars_Dock_Area_Right.ToolbarsManager = this.activitiesListToolbarsManager;
            // 
            // _ActivitiesList_Toolbars_Dock_Area_Top
            // 
            this._ActivitiesList_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivitiesList_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._ActivitiesList_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ActivitiesList_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivitiesList_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ActivitiesList_Toolbars_Dock_Area_Top.Name = "_ActivitiesList_Toolbars_Dock_Area_Top";
            this._ActivitiesList_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(880, 53);
            this._ActivitiesList_Toolbars_Dock_Area_Top.ToolbarsManager = this.activitiesListToolbarsManager;
            // 
            // _ActivitiesList_Toolbars_Dock_Area_Bottom
            // 
            this._ActivitiesList_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivitiesList_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this._ActivitiesList_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ActivitiesList_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivitiesList_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 528);
            this._ActivitiesList_Toolbars_Dock_Area_Bottom.Name = "_ActivitiesList_Toolbars_Dock_Area_Bottom";
            this._ActivitiesList_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(880, 0);
            this._ActivitiesList_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.activitiesListToolbarsManager;
            // 
            // headerToolTip
            // 
            this.headerToolTip.ShowAlways = true;
            // 
            // rowToolTip
            // 
            this.rowToolTip.AutoPopDelay = 5000;
            this.rowToolTip.InitialDelay = 500;
            this.rowToolTip.ReshowDelay = 100;
            this.rowToolTip.ShowAlways = true;
            // 
            // cellToolTip
            // 
            this.cellToolTip.AutoPopDelay = 5000;
            this.cellToolTip.InitialDelay = 500;
            this.cellToolTip.ReshowDelay = 100;
            this.cellToolTip.ShowAlways = true;
            // 
            // ActivitiesList
            // 
            this.Controls.Add(this.dropdownTeamEditor);
            this.Controls.Add(this.grid);
            this.Controls.Add(this._ActivitiesList_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ActivitiesList_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ActivitiesList_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ActivitiesList_Toolbars_Dock_Area_Bottom);
            this.Name = "ActivitiesList";
            this.Size = new System.Drawing.Size(880, 528);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.activitiesListToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
