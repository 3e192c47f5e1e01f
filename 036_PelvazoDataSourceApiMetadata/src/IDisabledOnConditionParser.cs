/*
 * Contract that turns a disabled-on condition string, given all settings, into an
 * IDisabledOnCondition.
 */
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Serialization;

namespace Pelvazo.DataSource.Api.Metadata
{
    public interface IDisabledOnConditionParser
    {
        IDisabledOnCondition GetDisabledOnSettingConditionFromMetadata(string disableOnCondition, MDataSourceSetting[] allSettings);
    }
}
