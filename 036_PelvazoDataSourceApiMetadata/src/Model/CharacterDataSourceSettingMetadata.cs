/*
 * Character setting metadata: the base class exposes the shared definition, and this class adds
 * only a char default value.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class CharacterDataSourceSettingMetadata : DataSourceSettingMetadata, ICharacterDataSourceSettingMetadata
  {
    public CharacterDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, char defaultValue) : base(setting)
    {
      DefaultValue = defaultValue;
    }

    public char DefaultValue { get; }

    /// <summary>
    /// Passes this instance to the visitor's character-setting overload.
    /// </summary>
    public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
      => metadataVisitor.Visit(this);
  }
}
