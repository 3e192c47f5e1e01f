/*
 * Lists the localizable strings found in a rich text object's content.
 */
using GarmeFen.Core.Localization;

namespace GarmeFen.Resources.RichTextObjects
{
  public interface IRichTextObjectContentLocalizationProvider
  {
    IEnumerable<ILocalizableString> LocalizableStringsInContent(RichTextObject resource);
  }
}
