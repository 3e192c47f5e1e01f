/*
 * Wraps a query-based data-source loader around its state object, exposing the query text and
 * validation message and deriving capabilities from the resolved data source. Refreshing the
 * source schema first snapshots the current settings (source id, effective settings, query) into a
 * summary. It then asks the query executor for the result columns, validates their names, stores
 * the new schema, and only then records the snapshot as the last summary. IsSourceSchemaFresh
 * rebuilds a summary from the current settings and compares it with that stored snapshot, so a
 * changed query, source or effective setting shows up as a mismatch until the next refresh.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders {

    public class FromDataSourceQueryLoader : FromDataSourceLoader, IFromDataSourceQueryLoader {
        private readonly IFromDataSourceQueryLoaderState fromDataSourceQueryLoaderState;
        private readonly IFromDataSourceQueryStagingSchemaTransformer stagingSchemaTransformer;

        public FromDataSourceQueryLoader(IFromDataSourceQueryLoaderState state, IDataSourceReferenceFactory dataSourceReferenceFactory,
            IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider, IFromDataSourceQueryStagingSchemaTransformer stagingSchemaTransformer)
            : base(state, dataSourceReferenceFactory, derivedSourceLoadSettingsProvider) {
            // The same state instance goes to the base class and is also kept here under its
            // query-loader type, so both read and write the same values.
            fromDataSourceQueryLoaderState = state;
            this.stagingSchemaTransformer = stagingSchemaTransformer;
        }

        public string ValidationMessage {
            get => fromDataSourceQueryLoaderState.ValidationMessage;
            set => fromDataSourceQueryLoaderState.ValidationMessage = value;
        }

        public string Query => fromDataSourceQueryLoaderState.Query;

        public void Update(string query) {
            fromDataSourceQueryLoaderState.Update(query);
        }

        public async Task RefreshSourceSchema(IReadOnlyList<IParameter> parameters, ILoaderQueryExecutor queryExecutor, Serilog.ILogger logger, System.Threading.CancellationToken cancellationToken) {
            // The summary is taken before the executor call, so it describes the settings this
            // refresh actually used; if column generation or name validation throws, neither the
            // schema nor the stored summary is changed.
            FromDataSourceQueryLoaderRefreshSchemaSettingSummary currentRefreshSchemaSummary = BuildRefreshSchemaSettingSummary(cancellationToken);
            var sourceSchemaColumns = await queryExecutor.GenerateColumns(this, parameters, logger, cancellationToken).ConfigureAwait(false);
            new QueryLoaderColumnNameValidator().Validate(sourceSchemaColumns.Select(c => c.Name).ToList());
            SetSourceSchema(new SourceSchema(sourceSchemaColumns));
            fromDataSourceQueryLoaderState.LastSourceSchemaSettingSummary = currentRefreshSchemaSummary;
        }

        private FromDataSourceQueryLoaderRefreshSchemaSettingSummary BuildRefreshSchemaSettingSummary(System.Threading.CancellationToken cancellationToken) {
            FromDataSourceQueryLoaderRefreshSchemaSettingSummaryBuilder refreshSchemaSummaryBuilder = new FromDataSourceQueryLoaderRefreshSchemaSettingSummaryBuilder();
            FromDataSourceQueryLoaderRefreshSchemaSettingSummary currentRefreshSchemaSummary = refreshSchemaSummaryBuilder.BuildSummary(this, cancellationToken);
            return currentRefreshSchemaSummary;
        }

        public FromDataSourceQueryLoaderRefreshSchemaSettingSummary LastSourceSchemaSettingSummary => fromDataSourceQueryLoaderState.LastSourceSchemaSettingSummary;

        public bool IsSourceSchemaFresh {
            get {
                FromDataSourceQueryLoaderRefreshSchemaSettingSummaryComparer comparer = new FromDataSourceQueryLoaderRefreshSchemaSettingSummaryComparer(new DataSourceSettingCollectionValueComparer());
                // CancellationToken.None is passed because a property getter has no token of its
                // own; a new summary is built on every read.
                return comparer.SummariesEqual(LastSourceSchemaSettingSummary, BuildRefreshSchemaSettingSummary(System.Threading.CancellationToken.None));
            }
        }
        /// <summary>
        /// When the data source reference is not valid, both capability flags report true without
        /// resolving the source.
        /// </summary>
        public override bool IsFilterable => !DataSource.IsValid || DataSource.Resolve().Capabilities.IsFilterable;
        public override bool IncrementalFiltersOnly => !DataSource.IsValid || DataSource.Resolve().Capabilities.IncrementalFiltersOnly;
        public override bool SupportsRowDeletes => false;

        public override void SetDataSourceAndReinitializeDataSourceSettings(IDataSourceReferenceState dataSource) {
            // Rejects a source whose IsQueryable capability is empty before the base class swaps
            // in the source and reinitialises its settings, so an unusable source never replaces
            // the current one.
            if (DataSourceReferenceFactory.CreateDataSourceProxy(dataSource).Resolve().Capabilities.IsQueryable.None()) {
                throw new System.ArgumentException("non-queryable data source", nameof(dataSource));
            }
            base.SetDataSourceAndReinitializeDataSourceSettings(dataSource);
        }

        protected override IPipelineTableSchema GetStagingSchema(IPipelineTableSchema streamInitialSchema) {
            return stagingSchemaTransformer.GetStagingSchema(streamInitialSchema, this);
        }
    }
}
