/*
 * Warns when an attribute column marked as a property of another attribute has more distinct
 * values than that target, judged from cached profiling data. Validate returns null for a Tabular
 * model, disabled analytics, no PropertyOf, or a target that is not an IColumn. It also returns
 * null for compound keys on either side, missing data info, or unequal row counts. Only then does
 * it compare distinct counts, so a verdict needs both columns to have been profiled over the same
 * number of rows.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using System;
    using System.Linq;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Results;
    using ObmeDor.Core.Relational;
    using ObmeDor.Core.Relational.Profiling;
    using Pelvazo.Collections;
    using Pelvazo.Primitives;

    internal class AttributePropertyOfAttributeGranularityDataValidationRule : IValidationRule
    {
        private readonly ICachedDataInfoProvider _dataInfoProvider;
        private readonly IPipelineTableSchema _pipelineTableSchema;

        public AttributePropertyOfAttributeGranularityDataValidationRule(IValidationContext validationContext, ICachedDataInfoProvider dataInfoProvider, IPipelineTableSchema schema)
        {
            this._dataInfoProvider = dataInfoProvider;
            this._pipelineTableSchema = schema;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributePropertyOfAttributeLessGranular;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)this.ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            var pipelineAnalytics = this.ValidationContext.Pipeline.Analytics;
            var column = this.ValidationContext.ColumnWithAnalytics;
            if (this.ValidationContext.Model?.SemanticLayerType == GarmeFen.Core.Resources.DataSources.SemanticLayerType.Tabular)
            {
                return (bool?)null;
            }

            if (!pipelineAnalytics.DimensionEnabled || !column.AttributeAnalytics.Enabled || column.AttributeAnalytics.PropertyOf is null)
            {
                return (bool?)null;
            }

            // A null resolution also fails the IColumn pattern and yields null.
            if (column.AttributeAnalytics.PropertyOf.Resolve(this._pipelineTableSchema) is not IColumn)
            {
                return (bool?)null;
            }

            // Do not validate if the attribute or any of its target attribute has compound keys, as this rule assumes a single key column.
            if (column.AttributeAnalytics.AdditionalKeyColumns.Any())
            {
                return (bool?)null;
            }

            // A target with no analytics entry leaves the result undecided, as in the enabled and
            // display-type rules.
            if (TargetAttributeHasAdditionalKeyColumns(column.AttributeAnalytics.PropertyOf.ColumnId, pipelineAnalytics))
            {
                return (bool?)null;
            }

            // Both columns are read from the cached data info provider by column id; if either
            // equals default, no profile is available and the rule gives no verdict.
            var currentColumnDataInfo = this._dataInfoProvider.GetDataInfo(column.Id);
            var propertyOfColumnDataInfo = this._dataInfoProvider.GetDataInfo(column.AttributeAnalytics.PropertyOf.ColumnId);
            if (currentColumnDataInfo == default || propertyOfColumnDataInfo == default)
            {
                return (bool?)null;
            }

            if (currentColumnDataInfo.RowsCount != propertyOfColumnDataInfo.RowsCount)
            {
                // The attribute column and target attribute have different row counts, it is undetermined whether this attribute is more granular than the target attribute.
                return (bool?)null;
            }

            // Example: both columns have 1,000 rows. 50 distinct values against the target's 200
            // gives 50 <= 200, which is true. 300 against 200 gives false and raises the warning.
            // Equal counts pass.
            return currentColumnDataInfo.DistinctCount <= propertyOfColumnDataInfo.DistinctCount;
        }

        /// <summary>
        /// Looks up the target's analytics entry by column id and returns true when that entry
        /// lists any additional key column.
        /// </summary>
        private static bool TargetAttributeHasAdditionalKeyColumns(ColumnId targetColumn, IPipelineAnalytics pipelineAnalytics)
        {
            return pipelineAnalytics.ColumnAnalytics.Get(targetColumn)?.AttributeAnalytics.AdditionalKeyColumns.Any() ?? true;
        }
    }
}
