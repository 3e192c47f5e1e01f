/*
 * Holds the persisted settings of a data-source query loader on top of the shared data-source
 * loader state: the query text, a validation message and the settings summary recorded at the last
 * schema refresh. The short constructor starts with an empty query and no summary. The long one
 * restores every field, handing all but those three to the base state. SelectedColumns returns
 * every column of the source table schema rather than a subset.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders {
    [NoAutomaticRegistration]
    public class FromDataSourceQueryLoaderState : FromDataSourceLoaderState, IFromDataSourceQueryLoaderState
    {
        /// <summary>
        /// Starts as an empty string rather than null, so a new loader has a usable query; only the
        /// long constructor and Update change it afterwards.
        /// </summary>
        public string Query { get; private set; } = string.Empty;

        /// <summary>
        /// Leaves ValidationMessage and LastSourceSchemaSettingSummary null, meaning no schema
        /// refresh has been recorded yet.
        /// </summary>
        public FromDataSourceQueryLoaderState(IDataSourceReferenceState dataSource, SourceLoadType sourceLoadType) : base(dataSource, sourceLoadType) { }
        public FromDataSourceQueryLoaderState(
            IDataSourceReferenceState dataSource,
            IDataSourceSettingOverrides serializableDataSourceSettings,
            string query,
            ISourceSchema sourceSchema,
            FromSourceLoaderOverrideSettings overrideSettings,
            IStepDataInfo dataInfo,
            Filter.LoaderFilterSettings filterSettings,
            Filter.LoaderGlobalDateFilterSettings globalDateFilterSettings,
            bool overrideSourceIncrementalSettings,
            ConfiguredSourceIncrementalSettings configuredSourceIncrementalSettings,
            BulkIncrementalPartitionConfiguration bulkIncrementalPartitionConfiguration,
            AutoLoadSettings autoLoadSettings,
            bool overrideWarehouseIncrementalSettings,
            ConfiguredWarehouseAndCubeIncrementalSettings configuredWarehouseIncrementalSettings,
            bool overrideDataSourceSettings,
            FromDataSourceQueryLoaderRefreshSchemaSettingSummary lastSourceSchemaSettingSummary,
            string validationMessage,
            ILocalColumnReference primaryKeyColumn,
            IEnumerable<ILocalColumnReference> additionalKeys,
            SourceLoadType sourceLoadType,
            PartitionConfiguration partitionConfiguration) : base(
                dataSource,
                serializableDataSourceSettings,
                overrideSettings,
                dataInfo,
                sourceSchema,
                filterSettings,
                globalDateFilterSettings,
                overrideSourceIncrementalSettings,
                sourceLoadType,
                configuredSourceIncrementalSettings,
                bulkIncrementalPartitionConfiguration,
                autoLoadSettings,
                partitionConfiguration,
                overrideWarehouseIncrementalSettings,
                configuredWarehouseIncrementalSettings,
                overrideDataSourceSettings,
                primaryKeyColumn,
                additionalKeys) {
            Query = query;
            ValidationMessage = validationMessage;
            LastSourceSchemaSettingSummary = lastSourceSchemaSettingSummary;
        }

        public string ValidationMessage { get; set; }

        /// <summary>
        /// Only the query text is replaced; the recorded summary stays as it was, which is what
        /// lets a later freshness check notice the edit.
        /// </summary>
        public void Update(string query) {
            Query = query;
        }

        public override IReadOnlyList<ObmeDor.Core.Source.SourceSchemaColumn> SelectedColumns => SourceTableSchema.Columns;
        public FromDataSourceQueryLoaderRefreshSchemaSettingSummary LastSourceSchemaSettingSummary { get; set; }
    }
}
