/*
 * Yields validation rules for hydrated calculation-template settings; the interface is internal.
 * Each call also receives a parameter resolver and the pre-transform schema, and takes the
 * concrete ValidationContext, unlike the SQL-expression and time-zone rule sets.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal interface ICalculationTemplateSettingsRuleSet
    {
        IEnumerable<IValidationRule> GetRules(IHydratedCalculationTemplateSettings settings,
                                              IParameterResolver parameterResolver,
                                              ValidationContext validationContext,
                                              IPipelineTableSchema preTransformSchema);
    }
}
