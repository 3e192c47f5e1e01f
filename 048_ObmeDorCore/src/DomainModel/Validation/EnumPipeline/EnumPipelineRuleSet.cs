/*
 * Builds the validation rules for picklist pipelines, sharing one data type helper between the two
 * rules that check data types.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Enums;

namespace ObmeDor.Core.DomainModel.Validation.EnumPipeline
{
    public class EnumPipelineRuleSet
    {
        private readonly ISupportedEnumDataTypeHelper _dataTypeHelper;

        public EnumPipelineRuleSet(ISupportedEnumDataTypeHelper dataTypeHelper)
        {
            _dataTypeHelper = dataTypeHelper;
        }

        /// <summary>
        /// Yields five new rule instances lazily, in a fixed order, all bound to the given context
        /// and pipeline. No rule runs here, and each Validate makes its own picklists-enabled
        /// check.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline)
        {
            yield return new EnumPipelinePrimaryKeyRule(validationContext, pipeline);
            yield return new EnumPipelineNoAdditionalKeysRule(validationContext, pipeline);
            yield return new EnumCaptionKeyIsResolvableRule(validationContext, pipeline);
            yield return new EnumValueIsSupportedDataTypeRule(_dataTypeHelper, validationContext, pipeline);
            yield return new EnumCaptionIsStringDataTypeRule(_dataTypeHelper, validationContext, pipeline);            
        }
    }
}
