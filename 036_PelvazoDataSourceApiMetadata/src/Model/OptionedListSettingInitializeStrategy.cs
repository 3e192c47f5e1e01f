/*
 * Holds, for a list setting with options, which initial selection to make and whether to make it
 * again.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class OptionedListSettingInitializeStrategy : IOptionedSettingInitializeStrategy
    {
        public OptionedListSettingInitializeStrategy(OptionedListSettingInitialSelection select, bool reInitializeIfNotInList)
        {
            Select = select;
            // The argument reInitializeIfNotInList is stored under the different name
            // ReInitializeWhenOptionsChange.
            ReInitializeWhenOptionsChange = reInitializeIfNotInList;
        }

        public OptionedListSettingInitialSelection Select { get; }

        public bool ReInitializeWhenOptionsChange { get; }
    }
}
