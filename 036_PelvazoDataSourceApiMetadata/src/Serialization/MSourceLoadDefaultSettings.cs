/*
 * Default load settings: optional created and modified column names plus an optional incremental
 * load rule.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MSourceLoadDefaultSettings
  {
    public string? CreateColumnName { get; set; }
    public string? ModifiedColumnName { get; set; }
    public MMetadataIncrementalLoadSettings? DefaultIncrementalLoadSettings { get; set; }
  }
}
