/*
 * The initial selection for optioned list settings: either the first option or all options.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public enum OptionedListSettingInitialSelection
    {
        First,
        All,
    }
}
