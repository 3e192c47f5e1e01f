/*
 * A single selectable option: a value of any type and its label key.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MDataSourceSettingOption
  {
    public required object Value { get; set; }
    public required string LabelKey { get; set; }
  }
}
