/*
 * Removes the company column from a pipeline's initial step when the loader no longer yields one.
 * Update resolves the data source and asks two providers for a company column: one for the loader
 * and one for the initial step. Only when the loader has none and the initial step has one does it
 * clear references to that column and then remove the column from the initial step.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public class DynamicsAxMissingCompanyColumnUpdater : IDynamicsAxMissingCompanyColumnUpdater
    {
        private readonly IRemoveColumnReferencesUpdater _removeColumnReferencesUpdater;
        private readonly IRemoveColumnsCascader _removeColumnsCascader;
        private readonly ILoaderCompanyColumnProviderFactory _loaderCompanyColumnProviderFactory;
        private readonly IInitialStepCompanyColumnProvider _initialStepCompanyColumnProvider;

        public DynamicsAxMissingCompanyColumnUpdater(
            IRemoveColumnReferencesUpdater removeColumnReferencesUpdater,
            IRemoveColumnsCascader removeColumnsCascader,
            ILoaderCompanyColumnProviderFactory loaderCompanyColumnProviderFactory,
            IInitialStepCompanyColumnProvider initialStepCompanyColumnProvider)
        {
            _removeColumnReferencesUpdater = removeColumnReferencesUpdater;
            _removeColumnsCascader = removeColumnsCascader;
            _loaderCompanyColumnProviderFactory = loaderCompanyColumnProviderFactory;
            _initialStepCompanyColumnProvider = initialStepCompanyColumnProvider;
        }

        public void Update(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            IConfiguredDataSource dataSource = pipeline.Loader.DataSource.Resolve();
            // A new loader provider is built on each call for this pipeline and its resolved data
            // source.
            IColumn loaderCompanyColumn = _loaderCompanyColumnProviderFactory
                .Create(pipeline, dataSource)
                .GetCompanyColumn();
            IColumn initialStepCompanyColumn = _initialStepCompanyColumnProvider.GetCompanyColumn(pipeline, dataSource);

            // If the loader still has a company column, or the initial step has none, the pipeline
            // is left unchanged.
            if (loaderCompanyColumn == null && initialStepCompanyColumn != null)
            {
                // References to the column are cleared first, and then the column itself is
                // removed from the initial step. Both steps act on the column's id.
                RemoveReferences(pipeline, initialStepCompanyColumn);
                RemoveColumn(pipeline, initialStepCompanyColumn);
            }
        }

        private void RemoveColumn(IPipeline pipeline, IColumn column)
        {
            _removeColumnsCascader.RemoveFromInitialStep(pipeline, new[] { column.Id });
        }

        private void RemoveReferences(IPipeline pipeline, IColumn column)
        {
            _removeColumnReferencesUpdater.RemoveReferencesToColumn(pipeline, column.Id);
        }
    }

}
