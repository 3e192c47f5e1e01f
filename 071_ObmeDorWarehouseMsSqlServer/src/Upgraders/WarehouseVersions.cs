/*
 * Lists every warehouse version by reflecting over the public static fields of WarehouseVersion,
 * casting each one to Version and sorting them ascending.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders;

public static class WarehouseVersions
{
    /// <summary>
    /// Each access repeats the reflection and returns a new list.
    /// </summary>
    public static IReadOnlyList<Version> OrderedVersions
        => GetVersions()
            .OrderBy(v => v)
            .ToList();

    static IEnumerable<Version> GetVersions()
        => typeof(WarehouseVersion).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
            .Select(field => (Version)field.GetValue(null)!);

    /// <summary>
    /// Computed once at type initialization, this holds the highest version.
    /// </summary>
    public static Version LatestVersion { get; } = OrderedVersions.Last();
}
