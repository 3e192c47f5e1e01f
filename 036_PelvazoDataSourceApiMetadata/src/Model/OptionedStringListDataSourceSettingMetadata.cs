/*
 * Describes a setting whose value is a list of strings drawn from options. It records whether the
 * list may be empty, whether entries outside the options are allowed, and whether some entries
 * from the options are required. It also keeps an item label key and a list-specific initialize
 * strategy. The options come from a factory called with this setting's key on each read.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class OptionedStringListDataSourceSettingMetadata : DataSourceSettingMetadata, IOptionedStringListDataSourceSettingMetadata
    {
        private readonly ISettingOptionsFactory<string> optionsFactory;

        public OptionedStringListDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, ISettingOptionsFactory<string> options, bool canBeEmpty, 
            bool allowValuesNotInList, bool mustContainSomeValuesFromList, string itemLabelKey, OptionedListSettingInitializeStrategy initializeStrategy) : base(setting)
        {
            optionsFactory = options;
            CanBeEmpty = canBeEmpty;
            AllowValuesNotInList = allowValuesNotInList;
            // This flag is stored separately from AllowValuesNotInList, and nothing here checks
            // the two against each other.
            MustContainSomeValuesFromList = mustContainSomeValuesFromList;
            ItemLabelKey = itemLabelKey;
            InitializeStrategy = initializeStrategy;
        }

        /// <summary>
        /// Like the single-valued variants, this calls the factory again on every read.
        /// </summary>
        public ISettingOptions<string> Options => optionsFactory.Create(Key);
        public bool CanBeEmpty { get; }
        public bool AllowValuesNotInList { get; }
        public bool MustContainSomeValuesFromList { get; }
        public string ItemLabelKey { get; }
        public OptionedListSettingInitializeStrategy InitializeStrategy { get; }
        
        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            return metadataVisitor.Visit(this);
        }
    }
}
