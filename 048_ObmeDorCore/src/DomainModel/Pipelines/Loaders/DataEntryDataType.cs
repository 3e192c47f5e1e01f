/*
 * Maps a data entry's kind, optional length and picklist details to a new relational data type
 * object, built fresh on each call.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public record DataEntryDataType(DataEntryKind DataType, int? Length, DataEntryPicklistDetails PicklistDetails)
{
  public ObmeDor.Core.Relational.DataType ToModellerDataType()
  {
    ObmeDor.Core.Relational.DataType data_type;
    switch (DataType)
    {
      case DataEntryKind.Boolean:
        data_type = new BooleanDataType();
        break;
      case DataEntryKind.Date:
        data_type = new DateDataType();
        break;
      case DataEntryKind.Integer:
        data_type = new IntegerDataType();
        break;
      case DataEntryKind.Numeric:
        data_type = new NumericDataType();
        break;
      case DataEntryKind.String:
        // String kinds require Length to be set, since a null Length makes Value throw
        // InvalidOperationException.
        data_type = new StringDataType(this.Length.Value);
        break;
      case DataEntryKind.Picklist:
        // Picklist kinds read their kind and pipeline from PicklistDetails, so it must be non-null
        // here.
        data_type = new PicklistDataType(this.PicklistDetails.PicklistKind, this.PicklistDetails.PicklistPipeline);
        break;
      default:
        // Any kind not matched above, including undefined values cast to the enum, throws here.
        throw new ArgumentOutOfRangeException();
    }
    return data_type;
  }
}
