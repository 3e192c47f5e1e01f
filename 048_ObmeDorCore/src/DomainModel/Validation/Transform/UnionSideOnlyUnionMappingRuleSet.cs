using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// A rule set for checking the union side only mappings
    /// </summary>
    internal class UnionSideOnlyUnionMappingRuleSet
    {
        private readonly IIncrementalTimestampColumnsRequired _incrementalTimestampColumnsRequired;

        /// <summary>
        /// Initialises a new instance of the <see cref="UnionSideOnlyUnionMappingRuleSet" /> class.
        /// </summary>
        /// <param name="incrementalTimestampColumnsRequired">Incremental Timestamp Columns Required</param>
        public UnionSideOnlyUnionMappingRuleSet(IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired)
        {
            _incrementalTimestampColumnsRequired = incrementalTimestampColumnsRequired;
        }

        /// <summary>
        /// Get the validation rules
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <param name="settings">Step Settings</param>
        /// <param name="mapping">Union Mapping</param>
        /// <returns>Validation rules</returns>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHydratedUnionSettings settings, IUnionSideOnlyUnionMapping mapping)
        {
            // The context is copied with the output column id before any rule is built.
            validationContext = validationContext with { ColumnSettingsOutputColumnId = mapping.OutputColumnId };
            // A union-side-only mapping has no input column, so only the timestamp rules apply.
            yield return new UnionMappingWarehouseTimestampColumnsValidationRule(validationContext, settings, mapping, _incrementalTimestampColumnsRequired);
            yield return new UnionMappingWarehouseCreatedTimeColumnsValidationRule(validationContext, settings, mapping, _incrementalTimestampColumnsRequired);
        }
    }
}
