/*
 * Holds the editable state of a loader that reads from a warehouse SQL query: the statement, the
 * pipeline references it depends on, the source schema, a validation message, the last
 * schema-refresh setting summary, and the default and quick incremental types. It is not
 * automatically registered.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [NoAutomaticRegistration]
    public class FromWarehouseQueryLoaderState : LoaderState, IFromWarehouseQueryLoaderState
    {
        /// <summary>
        /// Blank state with an empty schema, an empty statement and no tokens. ValidationMessage
        /// and LastSourceSchemaSettingSummary are left null.
        /// </summary>
        public FromWarehouseQueryLoaderState()
        {
            SourceSchema = new PipelineTableSchema();
            SqlStatement = string.Empty;
            Tokens = new List<IPipelineReferenceState>();
        }

        public FromWarehouseQueryLoaderState(IPipelineTableSchema sourceSchema, IStepDataInfo dataInfo, string query,
            IReadOnlyList<IPipelineReferenceState> dependencies, string validationMessage,
            FromWarehouseQueryLoaderRefreshSchemaSettingSummary lastSourceSchemaSettingSummary, ILocalColumnReference primaryKeyColumn,
                                             IEnumerable<ILocalColumnReference> additionalKeys,
                                             IncrementalLoadType defaultIncrementalType,
                                             IncrementalLoadType quickIncrementalType)
            : base(dataInfo, primaryKeyColumn, additionalKeys)
        {
            SourceSchema = sourceSchema;
            SqlStatement = query;
            // Stores the caller's list reference, so the caller and this state share one list.
            Tokens = dependencies;
            ValidationMessage = validationMessage;
            LastSourceSchemaSettingSummary = lastSourceSchemaSettingSummary;
            DefaultIncrementalType = defaultIncrementalType;
            QuickIncrementalType = quickIncrementalType;
        }

        public string SqlStatement { get; set; }

        public IReadOnlyList<IPipelineReferenceState> Tokens { get; set; }

        public string ValidationMessage { get; set; }

        public IncrementalLoadType DefaultIncrementalType { get; set; }

        public IncrementalLoadType QuickIncrementalType { get; set; }
        
        public IPipelineTableSchema SourceSchema { get; set; }
        
        public FromWarehouseQueryLoaderRefreshSchemaSettingSummary LastSourceSchemaSettingSummary { get; set; }
    }
}
