using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// A rule set for checking the union mapping
    /// </summary>
    internal class UnionMappingRuleSet
    {
        private readonly IIncrementalTimestampColumnsRequired _incrementalTimestampColumnsRequired;

        /// <summary>
        /// Initialises a new instance of the <see cref="UnionMappingRuleSet" /> class.
        /// </summary>
        /// <param name="incrementalTimestampColumnsRequired">Incremental Timestamp Columns Required</param>
        public UnionMappingRuleSet(IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired)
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
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHydratedUnionSettings settings, IHostSideOnlyUnionMapping mapping)
        {
            // A copy of the context carries the mapping's output column, so results attach to that
            // column and the caller's context stays unchanged.
            validationContext = validationContext with { ColumnSettingsOutputColumnId = mapping.OutputColumnId };
            // A host-side-only mapping has no union column, so no data type rule is added.
            yield return new UnionMappingWarehouseTimestampColumnsValidationRule(validationContext, settings, mapping, _incrementalTimestampColumnsRequired);
            yield return new UnionMappingWarehouseCreatedTimeColumnsValidationRule(validationContext, settings, mapping, _incrementalTimestampColumnsRequired);
        }
    }
}
