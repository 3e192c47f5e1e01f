using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using ObmeDor.Tableau.Vizportal;

namespace ObmeDor.Tableau
{
    /// <summary>
    /// Refreshes the extract of a published data source and waits for the server's refresh job to
    /// finish.
    /// </summary>
    public interface ITableauDatasourceRefresher
    {
        /// <summary>
        /// Throws TableauDatasourceNotFoundException when the server does not know the data source.
        /// </summary>
        Task RefreshDatasource(IConnectionInfo connection, Guid datasourceId, RefreshType refreshType, CancellationToken cancellationToken);
    }

    [SingleInstance(As = new[] { typeof(ITableauDatasourceRefresher) })]
    public class TableauDatasourceRefresher : ITableauDatasourceRefresher
    {
        private readonly Serilog.ILogger _logger;

        public TableauDatasourceRefresher(Serilog.ILogger logger)
        {
            _logger = logger;
        }

        public Task RefreshDatasource(IConnectionInfo connection, Guid datasourceId, RefreshType refreshType, CancellationToken cancellationToken)
        {
            return FSharpAsync.StartAsTask(
                DatasourceRefreshing.refreshDatasource(_logger, connection, datasourceId, refreshType),
                null,
                FSharpOption<CancellationToken>.Some(cancellationToken));
        }
    }
}
