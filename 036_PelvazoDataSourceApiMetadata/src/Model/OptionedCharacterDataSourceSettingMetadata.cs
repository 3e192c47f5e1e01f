/*
 * Character setting chosen from a list of options, with a default value and caption, an initialize
 * strategy, and a flag that allows values outside the list.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class OptionedCharacterDataSourceSettingMetadata : DataSourceSettingMetadata, IOptionedCharacterDataSourceSettingMetadata
  {
    /// <summary>
    /// Holds a factory rather than a fixed list, so options are produced when they are read.
    /// </summary>
    private ISettingOptionsFactory<char> _options;

    public OptionedCharacterDataSourceSettingMetadata(
      CommonDataSourceSettingDefinition setting,
      ISettingOptionsFactory<char> options,
      char defaultValue,
      string defaultCaption,
      bool allowValueNotFromList,
      OptionedSettingInitializeStrategy initializeStrategy
    ) : base(setting)
    {
      _options = options;
      DefaultValue = defaultValue;
      DefaultCaption = defaultCaption;
      AllowValueNotFromList = allowValueNotFromList;
      InitializeStrategy = initializeStrategy;
    }

    /// <summary>
    /// Calls the factory with this setting's key on every read, so repeated reads repeat the Create
    /// call; cache the result when it is used more than once.
    /// </summary>
    public ISettingOptions<char> Options => _options.Create(Key);
    public char DefaultValue { get; }
    public string DefaultCaption { get; }
    public bool AllowValueNotFromList { get; }
    public OptionedSettingInitializeStrategy InitializeStrategy { get; }

    public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
      => metadataVisitor.Visit(this);
  }
}
