/*
 * Describes a long setting whose value is picked from options. It keeps a default value and
 * caption, whether values outside the options are allowed, and how the first choice is made. The
 * options are not stored; they are built on demand from a factory called with this setting's key.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class OptionedLongDataSourceSettingMetadata : DataSourceSettingMetadata, IOptionedLongDataSourceSettingMetadata
    {
        private readonly ISettingOptionsFactory<long> optionsFactory;

        public OptionedLongDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, ISettingOptionsFactory<long> options, long defaultValue, 
            string defaultCaption, bool allowValueNotFromList, OptionedSettingInitializeStrategy initializeStrategy) : base(setting)
        {
            optionsFactory = options;
            DefaultValue = defaultValue;
            DefaultCaption = defaultCaption;
            AllowValueNotFromList = allowValueNotFromList;
            InitializeStrategy = initializeStrategy;
        }

        /// <summary>
        /// The factory is called on every read, so with the factories shown here each read returns
        /// a new options object.
        /// </summary>
        public ISettingOptions<long> Options => optionsFactory.Create(Key);
        public long DefaultValue { get; }
        public string DefaultCaption { get; }
        public bool AllowValueNotFromList { get; }
        public OptionedSettingInitializeStrategy InitializeStrategy { get; }
        
        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            return metadataVisitor.Visit(this);
        }
    }
}
