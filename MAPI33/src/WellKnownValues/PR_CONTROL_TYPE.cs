/*
 * Control type codes up to 12 that are ordinal despite the Flags attribute; Label and Default
 * share 0, so ToString of 0 may return either name.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_CONTROL_TYPE : uint
    {
        RadioButton = (9),
        Button = (7),
        GroupBox = (6),
        CheckBox = (5),
        ComboBox = (3),
        ListBox = (2),
        Label = (0),
        Default = (0),
        MultiValuesDropDownListBox = (12),
        MultiValuesListBox = (11),
        Page = (8),
        DropDownListBox = (4),
        Edit = (1),
    }
}
