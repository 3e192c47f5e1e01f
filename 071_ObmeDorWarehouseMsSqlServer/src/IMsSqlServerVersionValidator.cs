using System;

namespace ObmeDor.Warehouse.MsSqlServer;

/// <summary>
/// Internal concept that indicates the server version is not supported.
/// </summary>
internal interface IMsSqlServerVersionValidator
{
    /// <summary>
    /// True means the server version must be rejected as unsupported.
    /// </summary>
    bool IsUnsupported(Version version);
}
