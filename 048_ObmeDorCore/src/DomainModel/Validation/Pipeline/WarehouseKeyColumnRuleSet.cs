/*
 * Validates a pipeline's key column for the warehouse. The rule set copies the given context with
 * the key column and the pipeline's last step, then yields a null-count rule followed by a
 * data-type rule. The data-type rule asks the connected warehouse's capabilities which key data
 * types are allowed, and applies only when the pipeline will enforce uniqueness. The null-count
 * rule reads cached data info for the column.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// The judge is looked up again on every access. When ModelServer is null, the ?. chain makes
    /// it null and Validate returns null.
    /// </summary>
    internal class KeyColumnDataTypeValidForWarehouseValidationRule : IValidationRule
    {
        readonly IModelConnectionProvider _modelConnectionProvider;
        readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;

        public KeyColumnDataTypeValidForWarehouseValidationRule(IValidationContext validationContext, IModelConnectionProvider modelConnectionProvider,
            IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge)
        {
            _modelConnectionProvider = modelConnectionProvider;
            _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.InvalidWarehousePrimaryKeyDataType;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(PrimaryKeyDataTypeJudge.MessageDetail);

        public bool? Validate()
        {
            // The rule is not applied when uniqueness will not be enforced or when no warehouse
            // judge is available.
            if (!_pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(ValidationContext.Pipeline) || PrimaryKeyDataTypeJudge is null)
            {
                return null;
            }

            return PrimaryKeyDataTypeJudge.IsValidDataTypeForPrimaryKey(ValidationContext.Column.DataType);
        }

        IPrimaryKeyDataTypeJudge PrimaryKeyDataTypeJudge =>
            _modelConnectionProvider.ModelServer?.Warehouse.Capabilities.SupportedPrimaryKeyDataTypeJudge;
    }


    /// <summary>
    /// Passes only when the cached data info for the key column reports zero nulls.
    /// </summary>
    internal class KeyColumnHasNullValuesDataValidationRule : IValidationRule
    {
        readonly ICachedDataInfoProvider _dataInfoProvider;

        public KeyColumnHasNullValuesDataValidationRule(IValidationContext validationContext, ICachedDataInfoProvider dataInfoProvider)
        {
            _dataInfoProvider = dataInfoProvider;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.KeyColumnHasNullValues;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var pipeline = ValidationContext.Pipeline;
            var analytics = pipeline.Analytics;

            // Pipelines with the dimension enabled are always checked. The rule is skipped only
            // for a non-dimension pipeline whose materialization allows nulls in the key.
            if (!analytics.DimensionEnabled && NullValuesCanExistInKeyColumn(pipeline))
            {
                return null;
            }

            var dataInfo = _dataInfoProvider.GetDataInfo(ValidationContext.Column.Id);
            // When no data has been profiled for the column there is nothing to judge, so the
            // result is null.
            if (dataInfo == null)
            {
                return null;
            }

            return dataInfo.NullCount == 0;
        }

        /// <summary>
        /// Table and TrackChanges give false. View gives true only when uniqueness is not enforced
        /// and the pipeline's own mode is not Table. Any other derived mode throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        static bool NullValuesCanExistInKeyColumn(IPipeline pipeline)
        {
            return pipeline.GetDerivedMaterializationMode() switch
            {
                WarehouseMaterializationMode.Table => false,
                WarehouseMaterializationMode.View => !pipeline.EnforceUniqueness &&
                                                     pipeline.MaterializationMode is not PipelineMaterializationMode.Table,
                WarehouseMaterializationMode.TrackChanges => false,
                _ => throw new System.ArgumentOutOfRangeException(nameof(IPipeline.GetDerivedMaterializationMode)),
            };
        }
    }

    public class WarehouseKeyColumnRuleSet
    {
        readonly IModelConnectionProvider _modelConnectionProvider;
        readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;

        public WarehouseKeyColumnRuleSet(IModelConnectionProvider modelConnectionProvider,
            IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge)
        {
            _modelConnectionProvider = modelConnectionProvider;
            _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IColumn keyColumn,
            ICachedDataInfoProvider dataInfoProvider)
        {
            // Records, with a non-destructive copy, set the key column and the last step without
            // changing the caller's context. Last throws if the pipeline has no steps.
            validationContext = validationContext with { Column = keyColumn, Step = validationContext.Pipeline.Steps.Last() };

            yield return new KeyColumnHasNullValuesDataValidationRule(validationContext, dataInfoProvider);
            yield return new KeyColumnDataTypeValidForWarehouseValidationRule(validationContext, _modelConnectionProvider, _pipelineEnforcesUniquenessJudge);
        }
    }
}
