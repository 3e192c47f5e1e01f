/*
 * Returns the embedded string value for an ISetting.
 */
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.Settings;

public interface IEmbeddedSettingsProvider
{
    string EmbeddedSettingValue(ISetting setting);
}
