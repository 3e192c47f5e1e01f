/*
 * Holds pipeline validation rules that return null when they do not apply, and otherwise true or
 * false. Three of them look only at lite-mode dimensions: they return null unless the dimension is
 * enabled and lite mode is on. Those three check that the pipeline is also a measure group, that
 * it has hierarchy-enabled non-key attributes, and whether its key columns are all covered by such
 * attributes. The fourth checks delete synchronization. It asks the loader about deletes only when
 * the pipeline performs incremental deletes in the warehouse.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// This is a warning, not an error, and the result is the measure-group flag itself.
    /// </summary>
    internal class LiteModeDimensionIsMeasureGroupValidationRule : IValidationRule
    {
        public LiteModeDimensionIsMeasureGroupValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.LiteModeDimensionIsNotMeasureGroup;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var analytics = ValidationContext.Pipeline.Analytics;
            if (!analytics.DimensionEnabled || !analytics.DimensionAnalytics.LiteMode)
            {
                return null;
            }

            return analytics.MeasureGroupEnabled;
        }
    }

    /// <summary>
    /// An error whose message receives the pipeline's display name in the default culture.
    /// </summary>
    internal class LiteModeAttributeColumnsRequiredValidationRule : IValidationRule
    {
        readonly IPipelineTableSchema _schema;

        public LiteModeAttributeColumnsRequiredValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.LiteModeAttributeColumnsRequired;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            var analytics = ValidationContext.Pipeline.Analytics;
            if (!analytics.DimensionEnabled || !analytics.DimensionAnalytics.LiteMode)
            {
                return null;
            }

            // Passes when at least one hierarchy-enabled non-key attribute exists in the given
            // schema, and fails when there are none.
            return ValidationContext.Pipeline.GetHierarchyEnabledNonKeyAttributes(_schema).Any();
        }
    }

    /// <summary>
    /// A warning whose result depends on how the pipeline's keys relate to the hierarchy-enabled
    /// non-key attributes that carry additional keys.
    /// </summary>
    internal class LiteModeGranularityNotReducedValidationRule : IValidationRule
    {
        readonly IPipelineTableSchema _schema;

        public LiteModeGranularityNotReducedValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.LiteModeGranularityNotReduced;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var analytics = ValidationContext.Pipeline.Analytics;
            if (!analytics.DimensionEnabled || !analytics.DimensionAnalytics.LiteMode)
            {
                return null;
            }

            // The keys are materialized once so that the emptiness test and All below read the
            // same snapshot.
            var pipelineKeyIds = analytics.Keys.ToArray();
            // Without this guard an empty key list would make All return true and the rule return
            // false. No keys gives null instead.
            if (pipelineKeyIds.None())
            {
                return null;
            }

            // A hash set makes each key lookup below constant time.
            var attributesWithKeys = ValidationContext.Pipeline.GetHierarchyEnabledNonKeyAttributesWithAdditionalKeys(_schema)
                .Select(a => a.Id)
                .ToHashSet();

            // With keys {A, B} and attribute ids {A, B, C}, every key is present, so All gives
            // true and the rule returns false. If key B is missing from the set, it returns true.
            return !pipelineKeyIds.All(attributesWithKeys.Contains);
        }
    }

    /// <summary>
    /// An error rule. Pipelines that perform no warehouse incremental delete pass outright.
    /// </summary>
    internal class PipelineSynchronizeDeletesValidationRule : IValidationRule
    {
        readonly ILoaderSynchronizesDeletesJudge _loaderSynchronizesDeletesJudge;
        readonly IPipelinePerformsWarehouseIncrementalDeleteJudge _pipelinePerformsWarehouseIncrementalDeleteJudge;

        public PipelineSynchronizeDeletesValidationRule(IValidationContext validationContext, ILoaderSynchronizesDeletesJudge loaderSynchronizesDeletesJudge,
            IPipelinePerformsWarehouseIncrementalDeleteJudge pipelinePerformsWarehouseIncrementalDeleteJudge)
        {
            _loaderSynchronizesDeletesJudge = loaderSynchronizesDeletesJudge;
            _pipelinePerformsWarehouseIncrementalDeleteJudge = pipelinePerformsWarehouseIncrementalDeleteJudge;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.LoaderDoesntSynchronizeDeletes;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            if (!_pipelinePerformsWarehouseIncrementalDeleteJudge.PerformsWarehouseIncrementalDelete(ValidationContext.Pipeline))
            {
                return true;
            }

            // Only here does the loader's own delete behaviour decide the result.
            return _loaderSynchronizesDeletesJudge.LoaderSynchronizesDeletes(ValidationContext.Pipeline.Loader);
        }
    }
}
