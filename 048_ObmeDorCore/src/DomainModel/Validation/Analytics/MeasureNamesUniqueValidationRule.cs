/*
 * Error rule that flags a column when its generated measure name occurs more than once, ignoring
 * case. The name comes from the cube identifiers generator and follows the model's
 * bare-display-name setting. Without tabular deployment it is counted only among all measure
 * names. With tabular deployment, the names of the pipeline's columns, built by the builder, join
 * the count. When measures have name priority, measure-enabled columns contribute ToBaseColumnName
 * instead of their display name. Validate returns null when measure analytics are disabled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class MeasureNamesUniqueValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;
        private IAllMeasureNamesProvider _allMeasureNamesProvider;
        private ISanitizingCubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private ColumnWithAnalyticsBuilder _columnWithAnalyticsBuilder;

        public MeasureNamesUniqueValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema schema,
            IAllMeasureNamesProvider allMeasureNamesProvider,
            ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator,
            ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder)
        {
            _schema = schema;
            _allMeasureNamesProvider = allMeasureNamesProvider;
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _columnWithAnalyticsBuilder = columnWithAnalyticsBuilder;

            ValidationContext = validationContext;
        }


        public Enum Code => ValidationCode.DuplicateMeasureNames;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Computed on each read, so the measure name is regenerated rather than taken from the
        /// last Validate call.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(GetMeasureName())
                .Add(ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            var pipeline = ValidationContext.Pipeline;
            var column = ValidationContext.ColumnWithAnalytics;

            if (AnalyticsDisabled(pipeline, column))
                return null;

            var measureName = GetMeasureName();

            // The pipeline's columns are built only on the tabular branches, once per Validate
            // call.
            if (ValidationContext.Model.SupportsTabularDeployment())
                return
                    ValidationContext.Model.MeasuresHaveNamePriorityInTabular
                        ? !HasNameClashInTabularWithMeasuresHaveNamePriority(measureName, _columnWithAnalyticsBuilder.Build(pipeline, _schema))
                        : !HasNameClashInTabular(measureName, _columnWithAnalyticsBuilder.Build(pipeline, _schema).Select(c => c.Name.Display.Value));

            return !HasNameClash(measureName);

        }

        private string GetMeasureName()
        {
            return _cubeIdentifiersGenerator.GenerateColumnMeasureName(
                ValidationContext.Pipeline,
                ValidationContext.ColumnWithAnalytics,
                ValidationContext.Model.UseBareDisplayNamesForMeasures());
        }
        private static bool AnalyticsDisabled(IPipeline pipeline, IColumnWithAnalytics column)
        {
            return
                !pipeline.Analytics.MeasureGroupEnabled
                || !column.MeasureAnalytics.Enabled;
        }

        private bool HasNameClash(string measureName)
        {
            // Clash means more than one match. Example: names "Sales" and "sales" with measure
            // name "Sales" count 2 and fail; a single "Sales" passes.
            return _allMeasureNamesProvider.MeasureNames().Count(c => c.Equals(measureName, StringComparison.OrdinalIgnoreCase)) > 1;
        }

        private bool HasNameClashInTabular(
            string measureName,
            IEnumerable<string> pipelineColumnNames)
        {
            // Measure and column names are counted in one sequence. Example: "Amount" once among
            // measure names plus a column displayed "amount" counts 2 and fails.
            return _allMeasureNamesProvider.MeasureNames()
                .Concat(pipelineColumnNames)
                .Count(c => c.Equals(measureName, StringComparison.OrdinalIgnoreCase)) > 1;
        }

        private bool HasNameClashInTabularWithMeasuresHaveNamePriority(
            string measureName,
            IEnumerable<IColumnWithAnalytics> pipelineColumns)
        {
            // Only measure-enabled columns switch to ToBaseColumnName. Other columns still compete
            // with their display names, as in HasNameClashInTabular.
            var pipelineColumnNames = pipelineColumns.Select(
                c => c.MeasureAnalytics.Enabled
                    ? c.ToBaseColumnName()
                    : c.Name.Display.Value);

            return
                _allMeasureNamesProvider.MeasureNames()
                    .Concat(pipelineColumnNames)
                    .Count(c => c.Equals(measureName, StringComparison.OrdinalIgnoreCase)) > 1;
        }
    }
}
