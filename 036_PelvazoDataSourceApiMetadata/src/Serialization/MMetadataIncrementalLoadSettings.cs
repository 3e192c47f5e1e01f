/*
 * Default incremental load rule: the column to compare and the operator to apply.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MMetadataIncrementalLoadSettings
  {
    public required string ColumnName { get; set; }
    public required MComparisonOperator ComparisonOperator { get; set; }
  }
}
