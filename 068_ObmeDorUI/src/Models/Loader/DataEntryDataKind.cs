/*
 * Lists the UI-side data kinds of a data entry; each maps onto the domain kind of the same name.
 */
namespace ObmeDor.UI.Models.Loader
{
  using global::Pelvazo.Attributes;
  using global::Pelvazo.Localization;
  using global::ObmeDor.UI.Localization;

  [JavaScriptEnum("ObmeDor.UI")]
  [LocalizableEnum(typeof(DataEntryDataKindText))]
  public enum DataEntryDataKind
  {
    Boolean,
    Date,
    Integer,
    Numeric,
    String,
    Picklist
  }
}
