/*
 * One group of settings with an optional id, category and view placement. The Settings array is
 * required but may be empty.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MDataSourceSettingGroup
  {
    public string? Id { get; set; }
    public bool HasCustomGeneratedView { get; set; }
    public required MDataSourceSetting[] Settings { get; set; }
    public MDataSourceView? AppearsOn { get; set; }
    public string? Category { get; set; }
  }
}
