/*
 * Declares a lookup of a package's install date whose nullable DateTime result leaves room for no
 * date.
 */
using System;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSource;

public interface IDataSourcePackageInstallDateProvider
{
    DateTime? GetInstalledDate(DataSourcePackageName package);
}
