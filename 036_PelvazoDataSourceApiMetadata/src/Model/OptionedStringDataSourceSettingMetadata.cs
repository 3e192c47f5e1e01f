/*
 * Describes a string setting chosen from options. It has a default value and caption, flags for
 * allowing an empty value and values outside the options, and an initialize strategy. It matches
 * the long variant except for the added CanBeEmpty flag.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class OptionedStringDataSourceSettingMetadata : DataSourceSettingMetadata, IOptionedStringDataSourceSettingMetadata
    {
        private readonly ISettingOptionsFactory<string> optionsFactory;

        public OptionedStringDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, ISettingOptionsFactory<string> options, string defaultValue, 
            string defaultCaption, bool canBeEmpty, bool allowValueNotFromList, OptionedSettingInitializeStrategy initializeStrategy) : base(setting)
        {
            optionsFactory = options;
            DefaultValue = defaultValue;
            DefaultCaption = defaultCaption;
            CanBeEmpty = canBeEmpty;
            AllowValueNotFromList = allowValueNotFromList;
            InitializeStrategy = initializeStrategy;
        }

        /// <summary>
        /// This is evaluated on each read. Only DynamicOptionsFactory uses the Key passed here; the
        /// other factories shown ignore it.
        /// </summary>
        public ISettingOptions<string> Options => optionsFactory.Create(Key);
        public string DefaultValue { get; }
        public string DefaultCaption { get; }
        public bool CanBeEmpty { get; }
        public bool AllowValueNotFromList { get; }
        public OptionedSettingInitializeStrategy InitializeStrategy { get; }

        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            return metadataVisitor.Visit(this);
        }
    }
}
