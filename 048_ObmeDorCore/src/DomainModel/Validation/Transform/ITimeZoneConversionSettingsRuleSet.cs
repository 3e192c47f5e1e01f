/*
 * Yields validation rules for hydrated time-zone conversion settings; the interface is internal.
 * Like the SQL-expression rule set, it takes a parameter resolver, IValidationContext and the
 * pre-transform schema.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal interface ITimeZoneConversionSettingsRuleSet
    {
        IEnumerable<IValidationRule> GetRules(IHydratedTimeZoneConversionSettings settings,
                                              IParameterResolver parameterResolver,
                                              IValidationContext validationContext,
                                              IPipelineTableSchema preTransformSchema);
    }
}
