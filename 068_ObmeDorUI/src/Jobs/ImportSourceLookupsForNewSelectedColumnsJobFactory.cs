/*
 * Creates jobs that import source lookups for newly selected columns, each bound to one pipeline
 * and one set of column selection changes.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Jobs
{
    public class ImportSourceLookupsForNewSelectedColumnsJobFactory
    {
        private readonly ISourceLookupsImporter _sourceLookupsImporter;

        public ImportSourceLookupsForNewSelectedColumnsJobFactory(ISourceLookupsImporter sourceLookupsImporter)
        {
            _sourceLookupsImporter = sourceLookupsImporter;
        }

        /// <summary>
        /// The same injected importer is shared by every job this factory creates. Only the
        /// pipeline and the changes differ between calls.
        /// </summary>
        public IImportSourceLookupsForNewSelectedColumnsJob CreateJob(IPipeline pipeline, IColumnSelectionChanges columnSelectionChanges) =>
            new ImportSourceLookupsForNewSelectedColumnsJob(columnSelectionChanges, _sourceLookupsImporter, pipeline);
    }
}
