using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace GarmeFen.Resources.Slicers
{
  /// <summary>
  /// Bit flags, so types may be combined; each value must stay a distinct power of two.
  /// </summary>
  [Flags]
  [LocalizableEnum(typeof(SlicerText))]
  [TypeScriptEnum("Pelvazo")]
  public enum SliceGroupTypes
  {
    /// <summary>
    /// No bits set, so no type.
    /// </summary>
    None = 0x0,
    DropDown = 0x1,
    CheckBox = 0x2,
    DateRange = 0x4,
    TimeContext = 0x8,
    CheckBoxDropDownTree = 0x10,
    // Appended: a group whose query always runs again (SliceGroupEvaluator; another version's kind).
    CumulativeRefresh = 0x20
  }
}
