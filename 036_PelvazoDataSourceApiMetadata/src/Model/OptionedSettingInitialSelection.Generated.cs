/*
 * The initial selection for single-value optioned settings; only First is defined.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public enum OptionedSettingInitialSelection
    {
        First,
    }
}
