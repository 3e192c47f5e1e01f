/*
 * Holds the settable state of a loader that reads from another pipeline: the referenced source
 * pipeline, the column selection, the cached source schema, the default and quick incremental load
 * types, and the source's system column ids. It is excluded from automatic registration and is
 * built directly through one of its two constructors.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [NoAutomaticRegistration]
    public class FromPipelineLoaderState : LoaderState, IFromPipelineLoaderState
    {
        /// <summary>
        /// Sets only the source reference. ColumnSelection and CachedSourceSchema stay null, and
        /// SourceSystemColumns keeps its empty set.
        /// </summary>
        public FromPipelineLoaderState(IPipelineReferenceState sourcePipelineReference)
        {
            SourcePipelineReference = sourcePipelineReference;
        }

        public FromPipelineLoaderState(ColumnSelection columnSelection, IStepDataInfo dataInfo,
                                       IPipelineReferenceState sourcePipelineReference, IPipelineTableSchema sourceSchema,
                                       ILocalColumnReference primaryKeyColumn,
                                       IEnumerable<ILocalColumnReference> additionalKeys,
                                       IncrementalLoadType defaultIncrementalType,
                                       IncrementalLoadType quickIncrementalType, IEnumerable<ColumnId> systemColumns)
            : base(dataInfo, primaryKeyColumn, additionalKeys)
        {
            ColumnSelection = columnSelection;
            SourcePipelineReference = sourcePipelineReference;
            CachedSourceSchema = sourceSchema;
            DefaultIncrementalType = defaultIncrementalType;
            QuickIncrementalType = quickIncrementalType;
            // Copies the ids into a new set, so duplicates collapse and later changes to the
            // passed sequence do not show here.
            SourceSystemColumns = new HashSet<ColumnId>(systemColumns);
        }

        public ColumnSelection ColumnSelection { get; set; }

        public IPipelineReferenceState SourcePipelineReference { get; set; }

        public IncrementalLoadType DefaultIncrementalType { get; set; }

        public IncrementalLoadType QuickIncrementalType { get; set; }

        /// <summary>
        /// The initializer runs before either constructor body, so the set is null only if a caller
        /// assigns null.
        /// </summary>
        public HashSet<ColumnId> SourceSystemColumns { get; set; } = new HashSet<ColumnId>();

        public IPipelineTableSchema CachedSourceSchema { get; set; }
    }
}
