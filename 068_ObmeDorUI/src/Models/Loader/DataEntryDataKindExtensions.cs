/*
 * Translates the UI data kind into the domain loader's kind, with one case per member and matching
 * names.
 */
namespace ObmeDor.UI.Models.Loader
{
  using System;
  using global::ObmeDor.Core.DomainModel.Pipelines.Loaders;

  public static class DataEntryDataKindExtensions
  {
    public static DataEntryKind ToDataEntryKind(this DataEntryDataKind dataEntryDataKind)
    {
      switch (dataEntryDataKind)
      {
        case DataEntryDataKind.Boolean: return DataEntryKind.Boolean;
        case DataEntryDataKind.Date: return DataEntryKind.Date;
        case DataEntryDataKind.Integer: return DataEntryKind.Integer;
        case DataEntryDataKind.Numeric: return DataEntryKind.Numeric;
        case DataEntryDataKind.String: return DataEntryKind.String;
        case DataEntryDataKind.Picklist: return DataEntryKind.Picklist;
        // Reached only for values outside the six named members, such as an integer cast to the
        // enum.
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
  }
}
