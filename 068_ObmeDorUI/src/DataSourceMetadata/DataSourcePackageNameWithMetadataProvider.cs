/*
 * Loads metadata for a batch of package names through IDataSourceMetadataProvider and pairs each
 * result with its name. Each per-package task gets a failure hook that logs a warning with the
 * package id, version and error message. The tasks are then combined into one task of pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Threading.Tasks;
using Pelvazo.Web.Core.WebFarm;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(IDataSourcePackageNameWithMetadataProvider) })]
    public class DataSourcePackageNameWithMetadataProvider : IDataSourcePackageNameWithMetadataProvider
    {
        private readonly ILogger _logger;
        private readonly IDataSourceMetadataProvider _metadataProvider;

        public DataSourcePackageNameWithMetadataProvider(
            ILogger logger,
            IDataSourceMetadataProvider metadataProvider)
        {
            _logger = logger;
            _metadataProvider = metadataProvider;
        }

        public Task<IEnumerable<DataSourcePackageNameWithMetadata>> GetPackagesWithMetadata(
            IEnumerable<DataSourcePackageName> packageNames,
            CancellationToken cancellationToken)
        {
            // Select is deferred, so no metadata request starts until Values enumerates the
            // sequence. DoOnError is attached per package, so each log entry names the package
            // that failed.
            return packageNames
                .Select(p => GetMetadata(p, cancellationToken)
                    .DoOnError(exception =>
                    {
                        OnError(p, exception);
                    }))
                .Values();
        }

        private Task<DataSourcePackageNameWithMetadata> GetMetadata(
            DataSourcePackageName packageName,
            CancellationToken cancellationToken)
        {
            // Select on the task maps the metadata result into a record, keeping the requested
            // name alongside it.
            return _metadataProvider.GetMetadata(packageName, cancellationToken)
                .Select(m => new DataSourcePackageNameWithMetadata(packageName, m));
        }

        private void OnError(DataSourcePackageName dataSourcePackage, Exception exception)
        {
            _logger.Warning(
                exception: exception,
                messageTemplate: "Failed to get data source metadata for {PackageId} ({Version}): {ErrorReason}",
                dataSourcePackage.Id,
                dataSourcePackage.Version,
                exception.Message);
        }
    }
}
