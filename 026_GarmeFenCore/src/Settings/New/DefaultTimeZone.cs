/*
 * Organisation-level string setting that holds a time zone ID, with its default taken from
 * NodaTime's TZDB provider.
 */
using NodaTime;

namespace GarmeFen.Core.Settings.New;

[InstancePerDependency]
public class DefaultTimeZone : StringSetting<IOrgSettingsStore>
{
    public DefaultTimeZone(IOrgSettingsStore store) : base(store) { }

    public override string Key => "DefaultTimeZone";
    /// <summary>
    /// Recomputed on each read, this returns the TZDB ID of the host's system zone, such as
    /// "Europe/London".
    /// </summary>
    protected override string DefaultValue => DateTimeZoneProviders.Tzdb.GetSystemDefault().Id;
    public string Category => CoreSettingsText.cMiscellaneous;
    public string Caption => CoreSettingsText.pDefaultTimeZone;
    public string Description => CoreSettingsText.pDefaultTimeZone_Desc;
}
