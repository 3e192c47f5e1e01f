/*
 * Exception for a data source id that none of the current NuGet feeds hold; the id is embedded in
 * the message.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess;

using System;
using ObmeDor.Core.Source;

public class DataSourcePackageNotFoundException : Exception
{
    public DataSourcePackageNotFoundException(DataSourcePackageId packageId)
        : base($"Could not find Data Source \"{packageId}\" on the current nuget feeds.")
    {
    }
}
