/*
 * States whether an optioned setting re-initializes its value when its options change.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedSettingInitializeStrategy
    {
        bool ReInitializeWhenOptionsChange { get; }
    }
}
