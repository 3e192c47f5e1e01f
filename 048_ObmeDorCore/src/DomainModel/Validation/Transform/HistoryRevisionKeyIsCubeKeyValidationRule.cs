/*
 * Warns when a history step's revision key column is not an analytics key, but only if some
 * non-key attribute of the pipeline draws on a tracked column. Validate first builds the set of
 * output column IDs marked Tracked in the history step settings. It then walks every non-key
 * attribute from the pipeline schema and checks the attribute's own ID, its resolved name column
 * and its resolved additional key columns against that set. Only when one of them matches does it
 * ask the pipeline's analytics whether the configured output column is a key.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pelvazo.Collections;
    using ObmeDor.Core.Analytics;
    using ObmeDor.Core.Analytics.CubeModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Results;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
    using ObmeDor.Core.Relational;
    public class HistoryRevisionKeyIsCubeKeyValidationRule : IValidationRule
    {
        private readonly IPipeline pipeline;
        private readonly IPipelineTableSchema pipelineSchema;
        private readonly IHistoryStep historyStep;
        private readonly ICreatingOutputColumnSettings columnSettings;

        public HistoryRevisionKeyIsCubeKeyValidationRule(ValidationContext validationContext, IPipeline pipeline, IPipelineTableSchema pipelineSchema, IHistoryStep historyStep, ICreatingOutputColumnSettings columnSettings)
        {
            this.pipeline = pipeline;
            this.pipelineSchema = pipelineSchema;
            this.historyStep = historyStep;
            this.columnSettings = columnSettings;
            // The with expression makes a copy that carries the revision column's ID, so the
            // caller's context is left unchanged.
            ValidationContext = validationContext with { ColumnSettingsOutputColumnId = this.columnSettings.OutputColumnId };
        }

        public Enum Code => ValidationCode.HistoryRevisionKeyIsNotCubeKey;
        
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;
        
        public IStringFormatArguments MessageArguments => new StringFormatArguments(columnSettings.Name.Display);

        public bool? Validate()
        {
            // Null means the check does not apply: when no attribute touches a tracked column, the
            // key status is not judged at all.
            if (!HasTrackedAttributes())
            {
                return null;
            }

            return pipeline.Analytics.IsKey(columnSettings.OutputColumnId);
        }

        private bool HasTrackedAttributes()
        {
            var trackedColumnIds = historyStep.HistorySettings.ColumnTrackingTypes
                .Where(c => c.ColumnTrackingType is ColumnTrackingType.Tracked)
                .Select(c => c.OutputColumnId)
                .ToHashSet();

            return pipeline
                .GetAllNonKeyAttributes(pipelineSchema)
                .Any(a => AttributeUsesTrackedColumns(a, trackedColumnIds));
        }

        private bool AttributeUsesTrackedColumns(IColumnWithAnalytics attribute, HashSet<ColumnId> trackedColumnIds)
        {
            if (trackedColumnIds.Contains(attribute.Id))
            {
                return true;
            }

            // A name column that is absent or does not resolve gives null and is skipped; NotNull
            // below does the same for additional key columns that do not resolve.
            IColumn nameColumn = attribute.AttributeAnalytics.NameColumn?.Resolve(pipelineSchema);
            if (nameColumn is not null && trackedColumnIds.Contains(nameColumn.Id))
            {
                return true;
            }

            return attribute.AttributeAnalytics.AdditionalKeyColumns
                .Select(c => c.Resolve(pipelineSchema))
                .NotNull()
                .Any(c => trackedColumnIds.Contains(c.Id));
        }
    }
}
