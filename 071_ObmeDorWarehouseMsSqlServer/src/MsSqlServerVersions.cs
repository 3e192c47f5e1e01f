using System;

namespace ObmeDor.Warehouse.MsSqlServer;

/// <summary>
/// SQL Server releases the warehouse engine compares a server's reported version with (written from its callers:
/// the version validator and the shrink script; 065 keeps its own list for Analysis Services).
/// </summary>
internal static class MsSqlServerVersions
{
    /// <summary>SQL Server 2016 cumulative update 1, the oldest release the warehouse supports.</summary>
    public static readonly Version SqlServer2016CU1 = new Version(13, 0, 2149, 0);

    /// <summary>SQL Server 2022: any 16.x build.</summary>
    public static readonly Version SqlServer2022 = new Version(16, 0);
}
