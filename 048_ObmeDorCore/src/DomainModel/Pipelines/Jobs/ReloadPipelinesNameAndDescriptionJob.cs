/*
 * Reloads names and descriptions for pipelines whose loader reads a data source table. Pipelines
 * are grouped by their resolved data source. Each group gets one updater, built from that source
 * and the distinct primary source tables its pipelines use. That updater is applied to each
 * pipeline of the group in turn, with each update awaited, and is disposed once the group is
 * finished.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class ReloadPipelinesNameAndDescriptionJob : AsyncJob
    {
        private readonly IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> _pipelines;
        private readonly ISourceTableDescriptionsProvider _sourceTableDescriptionsProvider;

        public ReloadPipelinesNameAndDescriptionJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines, ISourceTableDescriptionsProvider sourceTableDescriptionsProvider)
        {
            _pipelines = pipelines;
            _sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override async Task PerformActionAsync(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // Groups use equality of the resolved data source, so all pipelines resolving to the
            // same source share one updater.
            foreach (var grouping in _pipelines.GroupBy(p => p.Loader.DataSource.Resolve()))
            {
                // Distinct keeps a table that several pipelines load from appearing more than
                // once; for example, three pipelines over two tables give two entries.
                var primarySourceTables = grouping.Select(pl => pl.Loader.PrimarySourceTable).Distinct().ToArray();
                using (var updater = new PipelineNameAndDescriptionsUpdater(grouping.Key, primarySourceTables, _sourceTableDescriptionsProvider))
                {
                    foreach (var pipeline in grouping)
                    {
                        await updater.Update(pipeline, pipeline.Loader.PrimarySourceTable, cancellationToken).ConfigureAwait(false);
                    }
                }
            }
        }
    }
}
