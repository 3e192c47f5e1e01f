using System;
using Autofac.AttributeExtensions;

namespace ObmeDor.Warehouse.MsSqlServer;

/// <summary>
/// Validates whether a given MS SQL Server version is supported.
/// </summary>
[SingleInstance(As = [typeof(IMsSqlServerVersionValidator)])]
internal class MsSqlServerVersionValidator : IMsSqlServerVersionValidator
{
    /// <inheritdoc />
    public bool IsUnsupported(Version version)
    {
        // Versions earlier than 2016 CU1 are unsupported. A version equal to 2016 CU1 or later
        // passes.
        return IsEarlierThan2016CU1(version);
    }

    private static bool IsEarlierThan2016CU1(Version version)
    {
        // Version comparison checks major, then minor, then build, then revision, in that order.
        return version < MsSqlServerVersions.SqlServer2016CU1;
    }
}
