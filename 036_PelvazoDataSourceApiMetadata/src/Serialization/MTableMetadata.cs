/*
 * Table labels: required plural and singular label keys plus a tooltip.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MTableMetadata
  {
    public required string PluralLabelKey { get; set; }
    public required string SingularLabelKey { get; set; }
    public required string Tooltip { get; set; }
  }
}
