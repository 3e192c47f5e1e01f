/*
 * Builds a drill resource name by formatting the target's name value and the source name into a
 * localized name template.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Text;

namespace GarmeFen.Resources
{
  public static class IDrillTargetExtensions
  {
    public static LocalizableString BuildDrillResourceName(this IDrillTarget target, LocalizableString sourceName)
    {
      return new LocalizableString(DrillThroughText.FormatString_Name.FormatWith(target.Name.Value, sourceName));
    }
  }
}
