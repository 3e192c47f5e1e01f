/*
 * A string-list setting chosen from options. It carries an item label key, rules on emptiness and
 * off-list values, and a list initialize strategy.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedStringListDataSourceSettingMetadata : IOptionedDataSourceSettingMetadata<string>, IDataSourceSettingMetadata
    {
        string ItemLabelKey { get; }
        bool CanBeEmpty { get; }
        bool AllowValuesNotInList { get; }
        bool MustContainSomeValuesFromList { get; }
        OptionedListSettingInitializeStrategy InitializeStrategy { get; }
    }
}
