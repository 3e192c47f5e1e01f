/*
 * Tokens that can be inserted into rich text; LocalizableEnum localizes their captions through
 * RichTextObjectText.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.RichTextObjects
{
  [LocalizableEnum(typeof(RichTextObjectText))]
  public enum RichTextInsertToken
  {
    CreatedBy,
    CreatedOn,
    ModifiedBy,
    ModifiedOn,
    ExecutedFor,
    ExecutedOn,
    LastProcessedTime
  }
}
