/*
 * Setting metadata for a choice among string options, with a default value and caption, dispatched
 * to settings visitors by double dispatch.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class EnumDataSourceSettingMetadata : DataSourceSettingMetadata, IEnumDataSourceSettingMetadata
    {
        private ISettingOptionsFactory<string> _options;

        public EnumDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, ISettingOptionsFactory<string> options, string defaultValue, string defaultCaption)
            : base(setting)
        {
            _options = options;
            DefaultValue = defaultValue;
            DefaultCaption = defaultCaption;
        }

        /// <summary>
        /// Calls the factory with this setting's Key on every read, so each access may return a new
        /// options object; nothing is cached.
        /// </summary>
        public ISettingOptions<string> Options => _options.Create(Key);
        public string DefaultValue { get; }
        public string DefaultCaption { get; }

        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            return metadataVisitor.Visit(this);
        }
    }
}
