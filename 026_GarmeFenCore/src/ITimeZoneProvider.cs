using System.Collections.Generic;

namespace GarmeFen.Core;

/// <summary>
/// The time zones known both to Windows (BCL) and to the TZDB, and the mapping between them.
/// </summary>
public interface ITimeZoneProvider
{
    IEnumerable<CommonTimeZone> TimeZones { get; }
    bool Exists(BclTimeZoneId bclTimeZone);
    CommonTimeZone GetTimeZoneInfo(BclTimeZoneId bclTimeZone);
    NodaTime.DateTimeZone ToTzdbTimeZone(BclTimeZoneId bclTimeZone);
    BclTimeZoneId ToBclTimeZone(NodaTime.DateTimeZone tzdbTimeZone);
}
