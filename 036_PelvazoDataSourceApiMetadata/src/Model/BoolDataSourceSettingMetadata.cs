/*
 * Boolean setting metadata: the base class supplies the shared definition, and this class adds
 * only the default value.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class BoolDataSourceSettingMetadata : DataSourceSettingMetadata, IBoolDataSourceSettingMetadata
  {
    public BoolDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, bool defaultValue) : base(setting)
    {
      DefaultValue = defaultValue;
    }

    public bool DefaultValue { get; }

    /// <summary>
    /// Passes this instance to the visitor's boolean-setting overload.
    /// </summary>
    public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
      => metadataVisitor.Visit(this);
  }
}
