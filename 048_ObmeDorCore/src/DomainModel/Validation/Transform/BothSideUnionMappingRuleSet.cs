using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;


namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// A rule set for checking the both side union mappings
    /// </summary>
    internal class BothSideUnionMappingRuleSet
    {
        private readonly IIncrementalTimestampColumnsRequired _incrementalTimestampColumnsRequired;

        /// <summary>
        /// Initialises a new instance of the <see cref="BothSideUnionMappingRuleSet" /> class.
        /// </summary>
        /// <param name="incrementalTimestampColumnsRequired">Incremental Timestamp Columns Required</param>
        public BothSideUnionMappingRuleSet(IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired)
        {
            _incrementalTimestampColumnsRequired = incrementalTimestampColumnsRequired;
        }

        /// <summary>
        /// Get the validation rules
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <param name="settings">Transformation step settings</param>
        /// <param name="mapping">Union Mapping</param>
        /// <returns>Validation rules</returns>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHydratedUnionSettings settings, IBothSideUnionMapping mapping)
        {
            // The context is copied with the output column, so each rule result is tied to this
            // mapping's column.
            validationContext = validationContext with { ColumnSettingsOutputColumnId = mapping.OutputColumnId };
            // Only mappings with both sides get the data type check, because it needs both an
            // input column and a union column.
            yield return new UnionMappingDataTypeValidationRule(validationContext, settings, mapping);
            yield return new UnionMappingWarehouseTimestampColumnsValidationRule(validationContext, settings, mapping, _incrementalTimestampColumnsRequired);
            yield return new UnionMappingWarehouseCreatedTimeColumnsValidationRule(validationContext, settings, mapping, _incrementalTimestampColumnsRequired);
        }
    }
}
