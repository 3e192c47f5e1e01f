/*
 * Imports source lookups for the columns being added to a pipeline, as an async step inside the
 * new-columns processing. The column ids are read from the shared IColumnSelectionChanges when the
 * job runs, not when it is constructed.
 */
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Add = ObmeDor.Core.Jobs.JobExtensions;

namespace ObmeDor.UI.Jobs {
    [Pelvazo.Attributes.NoAutomaticRegistration]
    class ImportSourceLookupsForNewSelectedColumnsJob : Core.DomainModel.Processing.Jobs.AsyncJob, IImportSourceLookupsForNewSelectedColumnsJob {

        readonly Core.DomainModel.Workers.IColumnSelectionChanges _columnSelectionChanges;
        readonly Core.DomainModel.Pipelines.Updaters.ISourceLookupsImporter _sourceLookupsImporter;
        readonly Core.DomainModel.Pipelines.IPipeline _pipeline;

        public ImportSourceLookupsForNewSelectedColumnsJob(
            Core.DomainModel.Workers.IColumnSelectionChanges columnSelectionChanges,
            Core.DomainModel.Pipelines.Updaters.ISourceLookupsImporter sourceLookupsImporter,
            Core.DomainModel.Pipelines.IPipeline pipeline
        ) {
            _columnSelectionChanges = columnSelectionChanges;
            _sourceLookupsImporter = sourceLookupsImporter;
            _pipeline = pipeline;
        }

        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.FailAndDontRunRemainingJobs;

        /// <summary>
        /// The importer's task is returned directly rather than awaited. ToArray copies the ids at
        /// call time. There is no empty check, so the importer receives whatever ColumnsToBeAdded
        /// holds, including an empty array.
        /// </summary>
        protected override Task PerformActionAsync(Serilog.ILogger logger, System.Threading.CancellationToken cancellationToken) {
            return _sourceLookupsImporter.ImportForColumns(
                _pipeline,
                _columnSelectionChanges.ColumnsToBeAdded.Select(c => c.Id).ToArray(),
                cancellationToken
            );
        }
    }
}
