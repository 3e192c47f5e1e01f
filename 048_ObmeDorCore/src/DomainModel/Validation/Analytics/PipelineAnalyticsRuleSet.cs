/*
 * Builds the analytics validation rules for one pipeline and defines several of those rules.
 * GetRules yields rule objects in a fixed order. It adds the primary-key rule only when the model
 * does not support tabular deployment, and adds history revision-key rules only when the pipeline
 * has a history step. Each rule's Validate returns null when it does not apply, true when it
 * passes and false when it finds a problem. Several rules store what they found in a field during
 * Validate, and MessageArguments reads that field, so message arguments are only meaningful after
 * Validate has returned false.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using OneOf;
using OneOf.Types;
using Serilog;
using GarmeFen.Core.Localization;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    /// <summary>
    /// Holds the shared providers and builders that the individual rules need, and hands them to
    /// each rule as it is created.
    /// </summary>
    public class PipelineAnalyticsRuleSet
    {
        public PipelineAnalyticsRuleSet(
            ISanitizedPipelineAnalyticsNameProvider sanitizedPipelineAnalyticsNameProvider,
            IAllMeasureNamesProvider measureNamesProvider,
            ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator,
            Cube.SmartRelationshipsProvider smartRelationshipsProvider,
            ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder,
            IHistoryStepProvider historyStepProvider,
            ILogger logger)
        {
            _sanitizedPipelineAnalyticsNameProvider = sanitizedPipelineAnalyticsNameProvider;
            _measureNamesProvider = measureNamesProvider;
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _smartRelationshipsProvider = smartRelationshipsProvider;
            _columnWithAnalyticsBuilder = columnWithAnalyticsBuilder;
            _historyStepProvider = historyStepProvider;
            _logger = logger;
        }

        /// <summary>
        /// This is an iterator, so no rule is built until the result is enumerated, and each new
        /// enumeration builds fresh rule instances. The history step lookup below also runs only
        /// when enumeration reaches it, after the unconditional rules have been yielded.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipelineTableSchema pipelineTableSchema)
        {
            yield return new MeasuresInMeasureGroupValidationRule(validationContext, _columnWithAnalyticsBuilder, pipelineTableSchema);
            yield return new MeasureGroupHasRelationshipsValidationRule(validationContext, _smartRelationshipsProvider, _logger);
            yield return new DimensionIsRelatedToValidationRule(validationContext, _smartRelationshipsProvider, _logger);
            yield return new CountMeasureHasNameValidationRule(validationContext);
            yield return new LiteModeAttributeColumnsRequiredValidationRule(validationContext, pipelineTableSchema);
            yield return new LiteModeGranularityNotReducedValidationRule(validationContext, pipelineTableSchema);
            yield return new LiteModeDimensionIsMeasureGroupValidationRule(validationContext);
            yield return new ChangeTrackingDimensionIsMeasureGroupValidationRule(validationContext);
            yield return new SanitisedDimensionNameIsUniqueValidationRule(validationContext, _sanitizedPipelineAnalyticsNameProvider);
            yield return new SanitisedMeasureGroupNameIsUniqueValidationRule(validationContext, _sanitizedPipelineAnalyticsNameProvider);

            var model = validationContext.Model;
            // The primary-key rule is added only for models that cannot deploy as tabular. For
            // tabular-capable models this rule is left out entirely, not added and skipped.
            if (!model.SupportsTabularDeployment())
                yield return new DimensionHasPrimaryKeyValidationRule(validationContext, pipelineTableSchema);
            yield return new CountMeasureNameUniqueValidationRule(validationContext,
                _measureNamesProvider, _cubeIdentifiersGenerator);

            var pipeline = validationContext.Pipeline;

            // A null result means the pipeline has no history step, and then no historical key
            // rules are produced.
            var historyStep = _historyStepProvider.GetHistoryStep(pipeline);

            if (historyStep != null)
            {
                foreach (var rule in GetHistoricalPipelineKeyRules(validationContext, pipeline, pipelineTableSchema, historyStep))
                    yield return rule;
            }
        }

        private static IEnumerable<IValidationRule> GetHistoricalPipelineKeyRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            IPipelineTableSchema pipelineTableSchema,
            IHistoryStep historyStep)
        {
            // The `with` expression makes a copy of the context whose Step is the pipeline's last
            // step, and the historical rules are built against that copy. The caller's context is
            // unchanged because only the local parameter is reassigned. Enumerable.Last throws on
            // an empty sequence, so the pipeline must have at least one step here.
            validationContext = validationContext with { Step = pipeline.Steps.Last() };

            // The revision column is checked whenever a history step exists, whatever the
            // reporting settings are.
            yield return new HistoryRevisionKeyIsCubeKeyValidationRule(validationContext, pipeline, pipelineTableSchema, historyStep,
                historyStep.HistorySettings.RevisionColumnSettings);

            // ReportingSettings is matched over three alternatives. The first contributes no
            // column, while the second and third supply the compensating column and the snapshot
            // date column respectively, so a second revision-key rule is added only for those two.
            var lineageColumnSettings = historyStep.ReportingSettings.Match<ICreatingOutputColumnSettings?>(
                s => null,
                s => s.CompensatingColumnSettings,
                s => s.SnapshotDateColumnSettings
            );
            if (lineageColumnSettings != null)
            {
                yield return new HistoryRevisionKeyIsCubeKeyValidationRule(validationContext, pipeline, pipelineTableSchema, historyStep,
                    lineageColumnSettings);
            }
        }

        private readonly ISanitizedPipelineAnalyticsNameProvider _sanitizedPipelineAnalyticsNameProvider;
        private readonly IAllMeasureNamesProvider _measureNamesProvider;
        private readonly ISanitizingCubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private readonly Cube.SmartRelationshipsProvider _smartRelationshipsProvider;
        private readonly ColumnWithAnalyticsBuilder _columnWithAnalyticsBuilder;
        private readonly IHistoryStepProvider _historyStepProvider;
        private readonly ILogger _logger;
    }

    /// <summary>
    /// Fails when another dimension-enabled pipeline produces the same sanitized dimension name,
    /// compared ignoring case.
    /// </summary>
    internal class SanitisedDimensionNameIsUniqueValidationRule : IValidationRule
    {
        public SanitisedDimensionNameIsUniqueValidationRule(
            IValidationContext validationContext,
            ISanitizedPipelineAnalyticsNameProvider sanitizedPipelineAnalyticsNameProvider)
        {
            _sanitizedPipelineAnalyticsNameProvider = sanitizedPipelineAnalyticsNameProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.DuplicateDimensionNames;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// Arguments are the pipeline's display name, its sanitized dimension name and the clashing
        /// pipeline's display name. The null-forgiving `_duplicatePipelineName!` relies on Validate
        /// having found a duplicate first.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Pipeline.Name.Display.DefaultCultureValue)
            .Add(_sanitizedPipelineAnalyticsNameProvider.SanitizedDimensionName(ValidationContext.Pipeline))
            .Add(_duplicatePipelineName!);

        public bool? Validate()
        {
            var pipeline = ValidationContext.Pipeline;
            var sanitizedDimensionName = _sanitizedPipelineAnalyticsNameProvider.SanitizedDimensionName(pipeline);
            // Returns null when the dimension is disabled or when sanitizing left the entered name
            // unchanged apart from case.
            if (!PipelineNeedsToBeValidated(pipeline, sanitizedDimensionName)) return null;

            // The pipeline is excluded from the comparison by Id. FirstOrDefault stops at the
            // first clash, so only one duplicate is ever reported even when several pipelines
            // collide.
            var matchingPipeline = ValidationContext.Model.AllPipelines.FirstOrDefault(
                p => p.Id != pipeline.Id
                     && p.Analytics.DimensionEnabled
                     && _sanitizedPipelineAnalyticsNameProvider.SanitizedDimensionName(p).EqualsIgnoreCase(sanitizedDimensionName));

            if (matchingPipeline == null)
                return true;

            // This field is kept for MessageArguments, which is read after Validate reports the
            // failure.
            _duplicatePipelineName = matchingPipeline.Name.Display.DefaultCultureValue;

            return false;
        }

        private static bool PipelineNeedsToBeValidated(IPipeline pipeline, string sanitizedDimensionName)
        {
            if (!pipeline.Analytics.DimensionEnabled) return false;

            // The database-level derived name is taken as the entered name and is assumed
            // non-null. For example, if the entered name and the sanitized name differ only in
            // letter case, the method returns false and the rule does not apply.
            var enteredDimensionName = pipeline.DerivedPipelineName.Database.Value!;
            return !enteredDimensionName.EqualsIgnoreCase(sanitizedDimensionName);
        }

        private readonly ISanitizedPipelineAnalyticsNameProvider _sanitizedPipelineAnalyticsNameProvider;

        private string? _duplicatePipelineName;
    }

    /// <summary>
    /// Works the same way as the dimension-name rule, but for measure group names, and it only
    /// compares pipelines whose measure group is enabled.
    /// </summary>
    internal class SanitisedMeasureGroupNameIsUniqueValidationRule : IValidationRule
    {
        public SanitisedMeasureGroupNameIsUniqueValidationRule(
            IValidationContext validationContext,
            ISanitizedPipelineAnalyticsNameProvider sanitizedPipelineAnalyticsNameProvider)
        {
            _sanitizedPipelineAnalyticsNameProvider = sanitizedPipelineAnalyticsNameProvider;

            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.DuplicateMeasureGroupNames;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Pipeline.Name.Display.DefaultCultureValue)
            .Add(_sanitizedPipelineAnalyticsNameProvider.SanitizedMeasureGroupName(ValidationContext.Pipeline))
            .Add(_duplicatePipelineName!);

        public bool? Validate()
        {
            var pipeline = ValidationContext.Pipeline;
            var sanitizedMeasureGroupName = _sanitizedPipelineAnalyticsNameProvider.SanitizedMeasureGroupName(pipeline);

            // Returns null when the measure group is disabled or when the sanitized name equals
            // the entered database name ignoring case.
            if (!PipelineNeedsToBeValidated(pipeline, sanitizedMeasureGroupName)) return null;

            // Self-matches are excluded by Id, and only the first clashing pipeline is recorded.
            var matchingPipeline = ValidationContext.Model.AllPipelines.FirstOrDefault(
                p => p.Id != pipeline.Id
                     && p.Analytics.MeasureGroupEnabled
                     && _sanitizedPipelineAnalyticsNameProvider.SanitizedMeasureGroupName(p).EqualsIgnoreCase(sanitizedMeasureGroupName));

            if (matchingPipeline == null) return true;

            _duplicatePipelineName = matchingPipeline.Name.Display.DefaultCultureValue;

            return false;
        }

        private static bool PipelineNeedsToBeValidated(IPipeline pipeline, string sanitizedMeasureGroupName)
        {
            if (!pipeline.Analytics.MeasureGroupEnabled) return false;

            var enteredMeasureGroupName = pipeline.DerivedPipelineName.Database.Value!;
            return !enteredMeasureGroupName.EqualsIgnoreCase(sanitizedMeasureGroupName);
        }

        private readonly ISanitizedPipelineAnalyticsNameProvider _sanitizedPipelineAnalyticsNameProvider;

        private string? _duplicatePipelineName;
    }

    /// <summary>
    /// For a parent-child hierarchy attribute, checks that each additional key column has the same
    /// data type as the key attribute's additional key at the same position.
    /// </summary>
    internal class AttributeDisplayParentChildAdditionalKeysDataTypeValidationRule : IValidationRule
    {
        public AttributeDisplayParentChildAdditionalKeysDataTypeValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeDisplayParentChildKeyDataTypeMismatch;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// Only the first mismatched pair is named in the message, even when several pairs differ.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(AttributeDisplayType.ParentChildHierarchy.GetLocalized())
            .Add(_mismatchedDataTypeColumns!.First().AttributeColumnName)
            .Add(_mismatchedDataTypeColumns!.First().KeyAttributeColumnName);

        /// <returns>null if rule is not applicable</returns>
        public bool? Validate()
        {
            var attributeAnalytics = ValidationContext.ColumnWithAnalytics.AttributeAnalytics;
            var pipeline = ValidationContext.Pipeline;
            // The rule applies only to an enabled parent-child attribute in a dimension-enabled
            // pipeline that has a primary key column.
            if (!pipeline.Analytics.DimensionEnabled || pipeline.Analytics.PrimaryKeyColumnId == null ||
                !attributeAnalytics.Enabled ||
                attributeAnalytics.AttributeDisplayType != AttributeDisplayType.ParentChildHierarchy)
            {
                return null;
            }

            // The primary key column's own attribute analytics provides the key attribute's
            // additional keys that the column's keys are compared against.
            var primaryKeyColumn = pipeline.Analytics[pipeline.Analytics.PrimaryKeyColumnId];
            var keyAttributeAnalytics = primaryKeyColumn.AttributeAnalytics;

            // When the counts differ, this rule yields null. The count rule below reports that
            // case, so this rule avoids reporting the same problem twice.
            if (attributeAnalytics.AdditionalKeyColumns.Count != keyAttributeAnalytics.AdditionalKeyColumns.Count)
                return null;

            var analyticsAdditionalKeys =
                attributeAnalytics.AdditionalKeyColumns.Select(c => c.Resolve(_schema)).ToArray();
            // If any additional key column cannot be resolved against the schema, the rule yields
            // null rather than comparing incomplete lists.
            if (analyticsAdditionalKeys.Any(c => c == null)) return null;
            var keyAttributeAdditionalKeys =
                keyAttributeAnalytics.AdditionalKeyColumns.Select(c => c.Resolve(_schema)).ToArray();
            if (keyAttributeAdditionalKeys.Any(c => c == null)) return null;

            // Zip pairs the two lists by position. For example, attribute keys [A:int, B:string]
            // paired with key attribute keys [X:int, Y:date] produce one mismatch, (B, Y), so
            // Validate returns false and the message names B and Y.
            _mismatchedDataTypeColumns = analyticsAdditionalKeys
                .Zip(keyAttributeAdditionalKeys!, (a, k) => (a, k))
                .Where(x => !x.a!.DataType.TypeEquals(x.k!.DataType))
                .Select(keys => new MismatchedColumnsInfo(keys.a!.Name.Display, keys.k!.Name.Display))
                .ToArray();

            // The result is true only when no positional pair has differing data types.
            return _mismatchedDataTypeColumns.None();
        }

        private record MismatchedColumnsInfo(string AttributeColumnName, string KeyAttributeColumnName);

        private IPipelineTableSchema _schema;
        private MismatchedColumnsInfo[]? _mismatchedDataTypeColumns;
    }

    /// <summary>
    /// For a parent-child hierarchy attribute, requires the same number of additional key columns
    /// as the primary key column's attribute.
    /// </summary>
    internal class AttributeDisplayParentChildAdditionalKeysMatchKeyAttributeCountValidationRule : IValidationRule
    {
        public AttributeDisplayParentChildAdditionalKeysMatchKeyAttributeCountValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeDisplayParentChildKeyCountMismatch;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display)
            .Add(AttributeDisplayType.ParentChildHierarchy.GetLocalized());

        /// <returns>null if rule is not applicable</returns>
        public bool? Validate()
        {
            var attributeAnalytics = ValidationContext.ColumnWithAnalytics.AttributeAnalytics;
            var pipelineAnalytics = ValidationContext.Pipeline.Analytics;
            if (!pipelineAnalytics.DimensionEnabled ||
                !attributeAnalytics.Enabled ||
                attributeAnalytics.AttributeDisplayType != AttributeDisplayType.ParentChildHierarchy)
            {
                return null;
            }

            // Without a primary key column there is nothing to compare against, so the rule does
            // not apply.
            if (pipelineAnalytics.PrimaryKeyColumnId == null) return null;

            var primaryKeyColumn = pipelineAnalytics[pipelineAnalytics.PrimaryKeyColumnId];
            var keyAttributeAnalytics = primaryKeyColumn.AttributeAnalytics;

            // For example, 2 additional keys on the attribute against 1 on the key attribute
            // returns false, and 2 against 2 returns true.
            return attributeAnalytics.AdditionalKeyColumns.Count ==
                   keyAttributeAnalytics.AdditionalKeyColumns.Count;
        }
    }

    /// <summary>
    /// Rejects an enabled dimension attribute that lists its own column among its additional key
    /// columns.
    /// </summary>
    internal class AttributeOwnAdditionalKeyColumnValidationRule : IValidationRule
    {
        public AttributeOwnAdditionalKeyColumnValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeOwnAdditionalKeyColumn;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            var columnWithAnalytics = ValidationContext.ColumnWithAnalytics;
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled ||
                !columnWithAnalytics.AttributeAnalytics.Enabled)
            {
                return null;
            }

            // Additional keys are compared by ColumnId against the column's own Id. An empty
            // additional key list passes.
            return columnWithAnalytics.AttributeAnalytics.AdditionalKeyColumns.None(k => k.ColumnId.Equals(columnWithAnalytics.Id));
        }
    }

    /// <summary>
    /// For an enabled attribute reported as a link, requires every link format attribute column to
    /// resolve against the pipeline schema.
    /// </summary>
    internal class LinkFormatAttributeColumnMissingValidationRule : IValidationRule
    {
        public LinkFormatAttributeColumnMissingValidationRule(IValidationContext validationContext, IPipelineTableSchema pipelineSchema)
        {
            _pipelineSchema = pipelineSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LinkFormatAttributeColumnMissing;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            var columnWithAnalytics = ValidationContext.ColumnWithAnalytics;
            var attributeAnalytics = columnWithAnalytics.AttributeAnalytics;

            // Unlike the other attribute rules, this one guards against a null AttributeAnalytics
            // before reading its flags.
            if (attributeAnalytics == null ||
                !attributeAnalytics.Enabled ||
                attributeAnalytics.ReportingType != ReportingType.Link)
            {
                return null;
            }

            // Every entry in LinkFormatAttributes must resolve to a non-null column. All returns
            // true for an empty collection, so a link attribute with no format attributes passes.
            return columnWithAnalytics.AttributeAnalytics.LinkFormatAttributes.Values.All(col => col.Resolve(_pipelineSchema) != null);
        }

        private readonly IPipelineTableSchema _pipelineSchema;
    }
}
