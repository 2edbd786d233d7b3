/*
 * Decorates the rows of an Infragistics activity grid with clickable elements. After the grid
 * builds a cell's default child elements, the filter adds elements to the Name and Team cells and
 * narrows the existing children to make room. In the Name cell it lays out, left to right, an
 * outline spacer and expansion button (tree view only), then a status toggle and a status dropdown
 * arrow, all placed by one running x offset. In the Team cell it places a dropdown arrow at the
 * right edge. Each added element carries its row, cell or activity in Tag, and the click handlers
 * read that back to call the grid or the activities list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Appearance = Infragistics.Win.Appearance;

namespace Solnotec
{
  public class GridExCreationFilter : IUIElementCreationFilter
  {
    #region Private Members

    private UltraGridEx grid;
    private ActivitiesList activitiesList;

    /// <summary>
    /// Pixels added to the 16-pixel expansion icon to give the expansion button its width of 18.
    /// </summary>
    private int expansionElementPadding;
    /// <summary>
    /// Left offset of the status element in list view; the shared 2-pixel pull-back later brings it
    /// to 0.
    /// </summary>
    private int listModeStatusPadding;
    private ImageList expansionIcons;
    private Image dropdownImage;
    private Image teamDropdownImage;
    private int expansionNoneIndex;
    private int expansionCollapsedIndex;
    private int expansionPartialIndex;
    private int expansionExpandedIndex;
    private Appearance dropdownAppearance;
    private Appearance teamDropdownAppearance;
    private Appearance expansionAppearance;
    private Appearance foreignVersionContactAppearance;
    private Appearance iAmObserverAppearance;
    private Appearance iAmObserverLinkAppearance;
    private Appearance[] statusAppearances;
    private int[] roles;
    private string[] roleSuffixes;
    private string[] statuses;
    private int indexUnknownStatus;
    private Size statusIconSize;
    private Image newNoteImage;
    private Appearance newNoteAppearance;

    #endregion

    public GridExCreationFilter(UltraGridEx grid, ActivitiesList activitiesList, ActivitiesList.ViewTypes viewType)
    {
      this.grid = grid;
      this.activitiesList = activitiesList;
      expansionElementPadding = 2;
      listModeStatusPadding = 2;

      // Indexed by ActivitiesList.ExpansionStates: None, Collapsed, Partial, Expanded.
      expansionIcons = new ImageList();
      expansionIcons.ImageSize = new Size(16, 16);
      expansionIcons.TransparentColor = Images.transparentColor;
      foreach (string name in new string[] { "blank.bmp", "Right.bmp", "Minus.bmp", "Down.bmp" })
        expansionIcons.Images.Add(Images.GetBitmap(name));
      expansionAppearance = new Appearance();

      // The same Down.bmp bitmap object serves both the status arrow and the team arrow.
      dropdownImage = teamDropdownImage = Images.GetBitmap("Down.bmp");
      dropdownAppearance = new Appearance();
      teamDropdownAppearance = new Appearance();

      // The list made one appearance per status, keyed "status0", "status1"…
      statusAppearances = new Appearance[Enum.GetValues(typeof(Controller.Statuses)).Length];
      // There is one entry per Statuses value, so CreateNameCell indexes this array directly with
      // rowActivity.Status.
      for (int i = 0; i < statusAppearances.Length; i++)
        statusAppearances[i] = grid.DisplayLayout.Appearances[string.Format("status{0}", i)];
    }

    #region IUIElementCreationFilter Members

    /// <summary>
    /// Returning false lets the grid create its default children, which AfterCreateChildElements
    /// then adjusts.
    /// </summary>
    public bool BeforeCreateChildElements(UIElement parent)
    {
      return false;
    }

    public void AfterCreateChildElements(UIElement parent)
    {
      // Once the grid's creation filter has been cleared, this does nothing.
      if (grid.CreationFilter == null)
      {
        return;
      }

      if (parent is CellUIElement)
      {
        CellUIElement parentCellUIElement = (CellUIElement)parent;
        UltraGridCell cell = parentCellUIElement.Cell;
        if (cell == null || cell.Column == null)
        {
          return;
        }

        // Rows whose display isn't initialized, or whose activity is not present, keep the default
        // cell with no added elements.
        if (!activitiesList.IsDisplayInitialized(cell.Row))
        {
          return;
        }

        Controller.InheritedActivity rowActivity = ActivitiesList.RowToActivity(cell.Row);
        if (!Util.IsRowThere(rowActivity))
        {
          return;
        }

        switch (cell.Column.Key)
        {
          case "Name":
            CreateNameCell(parentCellUIElement, cell, rowActivity);
            break;

          case "Team":
            // The team arrow appears only on the user's own activities or on those that have a
            // copy of the user's own.
            if (rowActivity.Mine || Util.IsRowThere(rowActivity.MyCopy))
            {
              CreateTeamCell(parentCellUIElement, cell, rowActivity);
            }
            break;
        }
      }
    }

    #endregion

    #region Private Methods

    private void CreateNameCell(CellUIElement parentCellUIElement, UltraGridCell cell, Controller.InheritedActivity rowActivity)
    {
      // leftX is the running offset from the cell's left edge; each added element starts at it and
      // then advances it.
      int leftX = 0;
      TextUIElementEx spacer = null;
      ImageAndTextButtonUIElementEx expansionElement = null;

      // Indent for outline
      if (activitiesList.ViewType == ActivitiesList.ViewTypes.Tree)
      {
        int expansionState = (int)cell.Row.Cells["ExpansionState"].Value;
        // State 0 (None) means no expansion button; the spacer then takes the button's width too,
        // so names still line up with rows that have one.
        bool doExpansion = expansionState != 0;

        Controller.InheritedActivity activity = rowActivity;
        int depth = activity.OutlineDepth;
        // Example: depth 2 gives 40 pixels of indent. With an 18-pixel expansion button, the
        // spacer is 40 and the button 18 (leftX 58); without one, the spacer alone is 58.
        int indentWidth = depth * treeIndent;
        int expansionWidth = expansionIcons.ImageSize.Width + expansionElementPadding;

        // Add a spacer element
        spacer = new TextUIElementEx(parentCellUIElement, "");
        spacer.DescriptiveTag = "SPACERELEMENT";

        Rectangle spacerRect = parentCellUIElement.Rect;
        spacerRect.Width = doExpansion ? indentWidth : indentWidth + expansionWidth;
        spacer.Rect = spacerRect;
        leftX += spacerRect.Width;

        // Add an expansion element
        if (doExpansion)
        {
          expansionElement = new ImageAndTextButtonUIElementEx(parentCellUIElement, UIElementButtonType.Default);
          expansionElement.Appearance = expansionAppearance;
          expansionElement.UseTextPlacement = false;
          // The ImageList was filled in state order, so the state value picks its icon.
          expansionElement.Image = expansionIcons.Images[expansionState];

          Rectangle expansionRect = parentCellUIElement.Rect;
          expansionRect.X += leftX;
          expansionRect.Width = expansionWidth;
          expansionElement.Rect = expansionRect;
          leftX += expansionRect.Width;

          // The row is stored so that expansionElement_ElementClick can pass it to the grid.
          expansionElement.Tag = cell.Row;
          expansionElement.DescriptiveTag = "EXPANSIONELEMENT";

          ((ButtonUIElementBase)expansionElement).ElementClick += new UIElementEventHandler(expansionElement_ElementClick);
        }
      }
      else
      {
        leftX += listModeStatusPadding;
      }

      // Pulls the status element 2 pixels left. In list view this cancels the padding so it starts
      // at 0; in the tree example, leftX goes from 58 to 56.
      leftX -= 2;

      // Add an status element
      int statusElementWidth = 20;

      ImageAndTextButtonUIElementEx statusElement = new ImageAndTextButtonUIElementEx(parentCellUIElement, UIElementButtonType.Default);
      statusElement.Appearance = statusAppearances[rowActivity.Status];
      statusElement.UseTextPlacement = false;
      // The button shows the image taken from the status's layout appearance.
      statusElement.Image = (Image)statusElement.Appearance.Image;

      Rectangle statusElementRect = parentCellUIElement.Rect;
      statusElementRect.X += leftX;
      statusElementRect.Width = statusElementWidth;
      statusElement.Rect = statusElementRect;
      statusElement.Enabled = rowActivity.Mine;
      leftX += statusElement.Rect.Width;

      statusElement.Tag = rowActivity;

      string roleExplanation = string.Format("Status: {0}", Controller.StatusDescriptions[rowActivity.Status]);
      if (rowActivity.Mine)
      {
        // Any status other than 1 offers 1, and status 1 offers 0, matching the toggle in
        // statusElement_ElementClick.
        int otherStatus = rowActivity.Status == 1 ? 0 : 1;
        roleExplanation += string.Format("\r\nClick to Mark as {0}", Controller.StatusDescriptions[otherStatus]);
      }
      statusElement.TooltipText = roleExplanation;

      ((ButtonUIElementBase)statusElement).ElementClick += new UIElementEventHandler(statusElement_ElementClick);

      // Add a status dropdown element
      leftX -= 4;

      // After the 4-pixel overlap above, continuing the tree example: the status element spans 56
      // to 76, so the arrow starts at 72 and leftX ends at 88. In list view it ends at 32.
      int dropdownStatusElementWidth = 16;

      ImageAndTextButtonUIElementEx statusDropdownElement = new ImageAndTextButtonUIElementEx(parentCellUIElement, UIElementButtonType.Default);
      statusDropdownElement.Appearance = dropdownAppearance;
      statusDropdownElement.UseTextPlacement = false;

      Rectangle statusDropdownElementRect = parentCellUIElement.Rect;
      statusDropdownElementRect.X += leftX;
      statusDropdownElementRect.Width = dropdownStatusElementWidth;
      statusDropdownElement.Rect = statusDropdownElementRect;
      statusDropdownElement.Enabled = rowActivity.Mine;

      if (statusDropdownElement.Enabled)
      {
        statusDropdownElement.Image = dropdownImage;
        statusDropdownElement.TooltipText = "Click to set the Status";
      }
      else
      {
        statusDropdownElement.Image = null;
      }
      leftX += statusDropdownElement.Rect.Width;

      // The cell is stored rather than the activity because ShowStatusDropdown takes the cell.
      statusDropdownElement.Tag = cell;

      ((ButtonUIElementBase)statusDropdownElement).ElementClick += new UIElementEventHandler(statusDropdown_ElementClick);

      // Both entries of the pair stored in cell.Tag end up holding the total width of the added
      // elements (88 or 32 in the examples).
      dropdownStatusElementWidth = leftX;
      cell.Tag = new int[] { dropdownStatusElementWidth, leftX };

      // If a spacer, expansion and status elements are created then resize the child controls
      if (leftX > 0)
      {
        // shiftBack is the absolute x where the added elements end, and default children starting
        // before it lose their left part. Example: with the cell at x 100 and leftX 88, a child at
        // 100 with width 200 becomes x 188 with width 112.
        int shiftBack = parentCellUIElement.Rect.X + leftX;
        foreach (UIElement child in parentCellUIElement.ChildElements)
        {
          Rectangle childElementRect = child.Rect;
          if (childElementRect.Left < shiftBack)
          {
            childElementRect.Width -= shiftBack - childElementRect.Left;
            childElementRect.X = childElementRect.X + (shiftBack - childElementRect.Left);
            child.Rect = childElementRect;
          }
        }
      }

      // The new elements are added only after the trim loop, so they keep the rectangles set
      // above.
      if (statusDropdownElement != null)
      {
        parentCellUIElement.ChildElements.Add(statusDropdownElement);
      }

      if (statusElement != null)
      {
        parentCellUIElement.ChildElements.Add(statusElement);
      }

      if (expansionElement != null)
      {
        parentCellUIElement.ChildElements.Add(expansionElement);
      }

      if (spacer != null)
      {
        parentCellUIElement.ChildElements.Add(spacer);
      }
    }

    private void expansionElement_ElementClick(object sender, UIElementEventArgs e)
    {
      UltraGridRow row = ((ImageAndTextButtonUIElementEx)e.Element).Tag as UltraGridRow;
      grid.OnExpansionClick(row);
    }

    private void statusElement_ElementClick(object sender, UIElementEventArgs e)
    {
      UltraGridRow row = e.Element.GetContext(typeof(UltraGridRow), true) as UltraGridRow;
      if (row == null)
      {
        return;
      }
      // DisplayState 1 makes the status toggle ignore clicks; the status and team dropdown
      // handlers check the same value.
      int displayState = (int)row.Cells["DisplayState"].Value;
      if (displayState == 1)
      {
        return;
      }

      Controller.InheritedActivity activity = ((ImageAndTextButtonUIElementEx)e.Element).Tag as Controller.InheritedActivity;

      // Only activities that are present, owned by the user and not tentative can change status.
      if (!Util.IsRowThere(activity) || !activity.Mine || activity.Tentative)
      {
        return;
      }

      // Shift alone, with no other modifier, marks the whole subtree complete instead of toggling.
      if (Control.ModifierKeys == Keys.Shift)
      {
        activitiesList.MarkSubtreeComplete(activity);
        return;
      }

      int newStatus = activity.Status == 1 ? 0 : 1;
      // The change is logged inside a container entry that opens before SetStatus and closes after
      // the sound, so both calls fall within that entry.
      AppLog.OpenContainerEntry(AppLog.ObjectTypes.Activity, activity.Id, AppLog.UserActions.ChangeActivity, activity.Owner, null, string.Format("Changed Status on activity #{0} ('{1}')", activity.LocalId, activity.Name));
      activity.SetStatus(newStatus);
      if (newStatus == 1)
      {
        Sounds.PlaySound("Clapping.wav");
      }
      AppLog.CloseContainerEntry();
    }

    private void statusDropdown_ElementClick(object sender, UIElementEventArgs e)
    {
      UltraGridCell cell = ((ImageAndTextButtonUIElementEx)e.Element).Tag as UltraGridCell;
      int displayState = (int)cell.Row.Cells["DisplayState"].Value;
      if (displayState == 1)
      {
        return;
      }
      activitiesList.ShowStatusDropdown(cell);
    }

    private void CreateTeamCell(CellUIElement parentCellUIElement, UltraGridCell cell, Controller.InheritedActivity rowActivity)
    {
      // Add an team dropdown element
      int teamDropdownElementWidth = 16;

      ImageAndTextButtonUIElementEx teamDropdownElement = new ImageAndTextButtonUIElementEx(parentCellUIElement, UIElementButtonType.Default);
      teamDropdownElement.Appearance = teamDropdownAppearance;
      teamDropdownElement.UseTextPlacement = false;

      Rectangle teamDropdownElementRect = parentCellUIElement.Rect;
      // Right-aligns a 16-pixel arrow 4 pixels inside the cell edge; for a cell spanning 300 to
      // 420, the arrow covers 400 to 416.
      teamDropdownElementRect.X = teamDropdownElementRect.Right - teamDropdownElementWidth - 4;
      teamDropdownElementRect.Width = teamDropdownElementWidth;
      teamDropdownElement.Rect = teamDropdownElementRect;
      teamDropdownElement.Enabled = true;
      teamDropdownElement.Image = teamDropdownImage;
      if (rowActivity.IsShared())
      {
        teamDropdownElement.TooltipText = "Click to edit the current team";
      }
      else
      {
        teamDropdownElement.TooltipText = "Click to share or to modify team settings";
      }

      teamDropdownElement.Tag = cell;

      ((ButtonUIElementBase)teamDropdownElement).ElementClick += new UIElementEventHandler(teamDropdown_ElementClick);

      // If a team dropdown element is created then resize the child controls
      int shiftBack = teamDropdownElementRect.Left;
      // Default children reaching past the arrow's left edge are cut back on the right to end
      // there, while their left edge stays put.
      foreach (UIElement child in parentCellUIElement.ChildElements)
      {
        Rectangle childElementRect = child.Rect;
        if (childElementRect.Right > shiftBack)
        {
          childElementRect.Width -= childElementRect.Right - shiftBack;
          child.Rect = childElementRect;
        }
      }

      // The arrow is added after the loop so it isn't trimmed itself.
      parentCellUIElement.ChildElements.Add(teamDropdownElement);
    }

    private void teamDropdown_ElementClick(object sender, UIElementEventArgs e)
    {
      UltraGridCell cell = ((ImageAndTextButtonUIElementEx)e.Element).Tag as UltraGridCell;
      int displayState = (int)cell.Row.Cells["DisplayState"].Value;
      if (displayState == 1)
      {
        return;
      }
      activitiesList.ShowTeamEditorDropdown(cell);
    }

    /// <summary>
    /// Forwards a click to the activities list with the ShowActivitiesList action when the
    /// element's Tag holds a contact, and ignores it otherwise. The row found by GetContext may be
    /// null and is passed on as is.
    /// </summary>
    private void contactElement_ElementClick(object sender, UIElementEventArgs e)
    {
      UltraGridRow row = e.Element.GetContext(typeof(UltraGridRow), true) as UltraGridRow;
      Controller.InheritedContact contact = ((ImageAndTextButtonUIElementEx)e.Element).Tag as Controller.InheritedContact;
      if (contact != null)
      {
        activitiesList.OnContactClick(contact, row, ActivitiesList.ContactActions.ShowActivitiesList);
      }
    }

    #endregion

    /// <summary>
    /// Pixels of indent per outline depth level in tree view.
    /// </summary>
    internal static readonly int treeIndent = 20;
  }
}
