using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using NodaTime;

namespace GarmeFen.Core;

/// <summary>
/// The time zone a tenant's times are shown in (callers: the portal's MaintenanceSchedulingService, the
/// modeller's update checker): a zone id of the tz database as given, or, for an empty or unknown id, the
/// organisation's <see cref="DefaultTimeZone"/>.
/// </summary>
public interface ITenantTimeZone
{
    DateTimeZone ParseOrDefault(string timeZoneId);
}

[InstancePerDependency(As = new[] { typeof(ITenantTimeZone) })]
public class TenantTimeZone : ITenantTimeZone
{
    private readonly DefaultTimeZone _defaultTimeZone;
    private readonly IDateTimeZoneProvider _zones;

    public TenantTimeZone(DefaultTimeZone defaultTimeZone, IDateTimeZoneProvider zones)
    {
        _defaultTimeZone = defaultTimeZone;
        _zones = zones;
    }

    public DateTimeZone ParseOrDefault(string timeZoneId)
        => (string.IsNullOrEmpty(timeZoneId) ? null : _zones.GetZoneOrNull(timeZoneId))
           ?? _zones.GetZoneOrNull(_defaultTimeZone.Value)
           ?? DateTimeZone.Utc;
}
