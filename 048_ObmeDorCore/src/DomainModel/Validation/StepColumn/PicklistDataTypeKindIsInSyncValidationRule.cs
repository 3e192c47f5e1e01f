/*
 * Checks that a picklist column's expected kind, string or integer, matches the kind of the
 * primary key column of the referenced picklist pipeline. The pipeline is resolved through the
 * reference factory. The rule stays undecided (null) when that pipeline has picklists disabled,
 * has no primary key reference, or has a key type that isn't supported. MessageArguments resolves
 * the pipeline again and reports the pipeline name, the expected kind, the actual kind and the
 * column name.
 */
using System;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.Persistence;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class PicklistDataTypeKindIsInSyncValidationRule : IValidationRule
    {
        private readonly IValidationContext validationContext;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;
        private readonly PicklistDataType dataType;
        private readonly string columnName;

        public PicklistDataTypeKindIsInSyncValidationRule(IValidationContext validationContext, IPipelineReferenceFactory pipelineReferenceFactory, PicklistDataType dataType, string columnName)
        {
            this.validationContext = validationContext;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.dataType = dataType;
            this.columnName = columnName;
        }

        public Enum Code => ValidationCode.PicklistDataTypeOutOfSync;

        public IValidationContext ValidationContext => validationContext;

        public Severity Severity => Severity.Error;

        /// <summary>
        /// When the pipeline's kind can't be determined, the actual-kind argument is an empty
        /// string.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(
            dataType.PicklistPipeline.Name,
            FriendlyName(dataType.ReferencedTypeKind),
            PicklistPipelineKind() is PicklistKind pipelineKind ? FriendlyName(pipelineKind) : string.Empty,
            columnName);

        /// <summary>
        /// Maps a kind to its display type name. Any value other than String or Integer throws
        /// ArgumentOutOfRangeException, and that also applies when MessageArguments is built.
        /// </summary>
        private static string FriendlyName(PicklistKind kind)
        {
            switch (kind)
            {
                case PicklistKind.String:
                    return DataTypeNames.String;
                case PicklistKind.Integer:
                    return DataTypeNames.Integer;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public bool? Validate()
        {
            var pipelineKind = PicklistPipelineKind();
            // A disabled picklist pipeline gives no verdict here. That case is the failure of
            // PicklistDataTypeReferenceExistsValidationRule, which StepOutColumnRuleSet yields
            // alongside this rule.
            if (pipelineKind == null)
            {
                return null;
            }
            // For example, a pipeline key kind of Integer against a ReferencedTypeKind of String
            // gives false.
            return pipelineKind == dataType.ReferencedTypeKind;
        }

        private PicklistKind? PicklistPipelineKind()
        {
            // The reference is resolved again on every call, whether from Validate or from
            // MessageArguments.
            var pipeline = pipelineReferenceFactory.CreatePipelineReference(dataType.PicklistPipeline).Resolve();
            if (!pipeline.PicklistConfiguration.Enabled)
            {
                return null;
            }

            var picklistColumn = pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(pipeline.Schema);
            if (picklistColumn == null)
            {
                return null;
            }
            // The first matcher maps to Integer, the second to String, and the fallback to null,
            // so an unsupported key type leaves the rule undecided.
            return picklistColumn.DataType.MatchSupportedEnumValueTypes(
                _ => PicklistKind.Integer,
                _ => PicklistKind.String,
                () => (PicklistKind?)null);
        }
    }
}
