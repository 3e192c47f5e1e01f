/*
 * Runs the base pipeline-creation job only when the data source's table list contains the
 * requested table.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    public class CreateOptionalSourcePipelineJob : CreateSourcePipelineJob
    {
        public CreateOptionalSourcePipelineJob(VirtualTableId tableId, IOldPipelineFactory pipelineFactory, IModel model, IConfiguredDataSource dataSource) : base(tableId, pipelineFactory, model, dataSource) { }

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // When the table is absent, the job ends without error, so Pipeline and
            // DataSourceException both stay null and IsInError stays false.
            if(DataSource.SourceTables.ContainsTable(TableId))
            {
                await base.PerformActionAsync(logger, cancellationToken);
            }
        }
    }
}
