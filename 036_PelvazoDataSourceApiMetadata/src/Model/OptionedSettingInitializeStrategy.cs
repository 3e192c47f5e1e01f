/*
 * Holds, for a single-valued setting with options, which initial selection to make and whether to
 * make it again when the options change.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class OptionedSettingInitializeStrategy : IOptionedSettingInitializeStrategy
    {
        public OptionedSettingInitializeStrategy(OptionedSettingInitialSelection select, bool reInitializeWhenOptionsChange)
        {
            Select = select;
            ReInitializeWhenOptionsChange = reInitializeWhenOptionsChange;
        }

        public OptionedSettingInitialSelection Select { get; }
        public bool ReInitializeWhenOptionsChange { get; }
    }
}
