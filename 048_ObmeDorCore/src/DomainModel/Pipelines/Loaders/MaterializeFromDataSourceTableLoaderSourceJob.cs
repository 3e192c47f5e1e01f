/*
 * Materializes one data supplier of a data-source table loader. It extends the shared data-source
 * loader job and hands the base the supplier's DataSource. It then gives table-specific versions
 * of three protected overrides: a logger tagged with the source table, a parameter resolver built
 * over the supplier, and derived load settings. Those settings come from the definition's source
 * and staging schemas plus that data source's incremental settings. Accept lets visitors handle
 * this concrete job type.
 */
using Serilog;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class MaterializeFromDataSourceTableLoaderSourceJob : MaterializeFromDataSourceLoaderSourceJob,
        IMaterializeFromDataSourceTableLoaderSourceJob
    {
        public IDataSupplier DataSupplier { get; }

        private readonly IReadOnlyModel _readOnlyModel;

        private readonly IPipeline<IFromDataSourceTableLoader> _pipeline;

        private readonly IDataSupplierParameterResolverFactory _dataSupplierParameterResolverFactory;

        private readonly IDerivedSourceLoadSettingsProvider _derivedSourceLoadSettingsProvider;

        private readonly ISourceTableMaterializationDefinition _materializationDefinition;

        // Lost constructor (MaterializeLoaderSourceJobsFactory builds this job): one data supplier of the table loader.
        public MaterializeFromDataSourceTableLoaderSourceJob(IPipeline<IFromDataSourceTableLoader> pipeline,
            IDataSupplier dataSupplier, IReadOnlyModel readOnlyModel,
            ISourceTableMaterializationDefinition materializationDefinition, ISourceLoadPlanResolver sourceLoadPlanResolver,
            Processing.ModelProcessOptions modelProcessOptions, Processing.ProcessOptions processOptions,
            IRepositoryUpdatingDataSourceMaterializer dataSourceMaterializer,
            IDataSupplierParameterResolverFactory dataSupplierParameterResolverFactory,
            IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider)
            : base(pipeline, materializationDefinition, sourceLoadPlanResolver, modelProcessOptions, processOptions,
                dataSourceMaterializer, dataSupplier.DataSource)
        {
            _pipeline = pipeline;
            DataSupplier = dataSupplier;
            _readOnlyModel = readOnlyModel;
            _materializationDefinition = materializationDefinition;
            _dataSupplierParameterResolverFactory = dataSupplierParameterResolverFactory;
            _derivedSourceLoadSettingsProvider = derivedSourceLoadSettingsProvider;
        }

        /// <summary>
        /// Read from the definition on each access, so it always gives the staging keys of the
        /// definition passed in.
        /// </summary>
        public IReadOnlyList<ColumnId> Keys => _materializationDefinition.Schemas.StagingKeys;

        /// <summary>
        /// Adds SourceTableName to the logger the base configures, formed as schema and table
        /// joined by a dot. For example, Schema "sales" and Table "Orders" give "sales.Orders".
        /// </summary>
        protected override ILogger GetConfiguredLogger(ILogger logger) =>
            base.GetConfiguredLogger(logger).ForContext("SourceTableName", DataSupplier.SourceTable.Schema + "." + DataSupplier.SourceTable.Table);

        /// <summary>
        /// A new resolver is built on each call. The supplier is converted with
        /// ToVirtualDataSupplier before the factory sees it.
        /// </summary>
        protected override IParameterResolver ParameterResolver() =>
            _dataSupplierParameterResolverFactory.Create(_readOnlyModel, _pipeline.Loader, DataSupplier.ToVirtualDataSupplier());

        protected override DerivedSourceLoadSettings SourceLoadSettings()
        {
            var configuredDataSource = DataSupplier.DataSource;
            // Uses the incremental settings of DataSupplier.DataSource, the same data source the
            // base constructor received, so the settings and the base job refer to one source.
            return _derivedSourceLoadSettingsProvider.GetSettings(
                _pipeline.Loader,
                _materializationDefinition.Schemas.SourceSchema, _materializationDefinition.Schemas.StagingSchema,
                configuredDataSource.IncrementalLoadSettings
            );
        }
        
        /// <summary>
        /// Double dispatch: calls the visitor overload for this concrete job type.
        /// </summary>
        public override T Accept<T>(IMaterializeSourceJobVisitor<T> visitor) => visitor.Visit(this);
    }
}
