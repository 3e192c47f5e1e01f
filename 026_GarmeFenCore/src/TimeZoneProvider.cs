/*
 * Pairs each time zone reported by the system with its NodaTime TZDB zone and answers lookups in
 * both directions. Both dictionaries are built once, on first use, from the same list of pairs, so
 * a zone reachable by one id is reachable by the other. Zones without a primary Windows mapping,
 * or whose mapped id the TZDB provider does not know, are left out, so Exists and the conversions
 * treat them as unknown.
 */
using Autofac.AttributeExtensions;
using NodaTime.TimeZones;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Core;

[SingleInstance(As = [typeof(ITimeZoneProvider)])]
public class TimeZoneProvider : ITimeZoneProvider
{
    /// <summary>
    /// Lazy in its default thread-safe mode runs InitializeLookups at most once, even when first
    /// accessed from several threads at the same time.
    /// </summary>
    private static readonly Lazy<(Dictionary<BclTimeZoneId, CommonTimeZone> Bcl, Dictionary<string, CommonTimeZone> Tzdb)> Lookups = new Lazy<(Dictionary<BclTimeZoneId, CommonTimeZone>, Dictionary<string, CommonTimeZone>)>(InitializeLookups);
    private static Dictionary<BclTimeZoneId, CommonTimeZone> BclLookup => Lookups.Value.Bcl;
    private static Dictionary<string, CommonTimeZone> TzdbLookup => Lookups.Value.Tzdb;

    private static (Dictionary<BclTimeZoneId, CommonTimeZone> Bcl, Dictionary<string, CommonTimeZone> Tzdb) InitializeLookups()
    {
        var commonTimeZones = GetCommonTimeZones().ToArray();

        // ToDictionary needs unique keys, so two pairs with the same BCL or TZDB id would make the
        // initialization throw.
        var bclLookup = commonTimeZones.ToDictionary(t => new BclTimeZoneId(t.Bcl.Id));
        var tzdbLookup = commonTimeZones.ToDictionary(t => t.Tzdb.Id);

        return (bclLookup, tzdbLookup);
    }

    private static IEnumerable<CommonTimeZone> GetCommonTimeZones()
    {
        IDictionary<string, string> bclToTzdb = TzdbDateTimeZoneSource.Default.WindowsMapping.PrimaryMapping;
        var commonTimeZoneIds = TimeZoneInfo.GetSystemTimeZones().Select(zone =>
        {
            // Example: a system zone whose id has no entry in PrimaryMapping yields null here
            // instead of a pair.
            if (
                bclToTzdb.TryGetValue(zone.Id, out var tzdbTimeZoneId) &&
                NodaTime.DateTimeZoneProviders.Tzdb.GetZoneOrNull(tzdbTimeZoneId) is { } tzdbZone)
            {
                return new CommonTimeZone(zone, tzdbZone);
            }

            return null;
        });

        return commonTimeZoneIds.NotNull();
    }

    public IEnumerable<CommonTimeZone> TimeZones => Lookups.Value.Bcl.Values;

    public bool Exists(BclTimeZoneId bclTimeZone)
    {
        return BclLookup.ContainsKey(bclTimeZone);
    }

    /// <summary>
    /// Unlike ToTzdbTimeZone, an unknown id throws a plain KeyNotFoundException that carries no id.
    /// </summary>
    public CommonTimeZone GetTimeZoneInfo(BclTimeZoneId bclTimeZone)
    {
        if (!BclLookup.TryGetValue(bclTimeZone, out CommonTimeZone timeZone))
        {
            throw new KeyNotFoundException();
        }

        return timeZone;
    }

    public NodaTime.DateTimeZone ToTzdbTimeZone(BclTimeZoneId bclTimeZone)
    {
        if (BclLookup.TryGetValue(bclTimeZone, out var timeZone))
        {
            return timeZone.Tzdb;
        }

        throw new CannotConvertTimeZoneException(bclTimeZone);
    }

    public BclTimeZoneId ToBclTimeZone(NodaTime.DateTimeZone tzdbTimeZone)
    {
        if (TzdbLookup.TryGetValue(tzdbTimeZone.Id, out var timeZone))
        {
            return new BclTimeZoneId(timeZone.Bcl.Id);
        }

        throw new CannotConvertTimeZoneException(tzdbTimeZone.Id);
    }
}

public class CommonTimeZone
{
    public CommonTimeZone(TimeZoneInfo bcl, NodaTime.DateTimeZone tzdb)
    {
        Bcl = bcl;
        Tzdb = tzdb;
    }

    public TimeZoneInfo Bcl { get; }
    public NodaTime.DateTimeZone Tzdb { get; }
}

class CannotConvertTimeZoneException(string timeZoneId)
    : Exception("Can not convert timezone: " + timeZoneId);
