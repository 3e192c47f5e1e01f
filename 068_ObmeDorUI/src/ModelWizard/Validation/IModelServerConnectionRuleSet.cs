/*
 * Yields validation rules for model server connections, built from an IValidationContext.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.ModelWizard.Validation
{
    public interface IModelServerConnectionRuleSet
    {
        IEnumerable<IValidationRule> GetRules(IValidationContext validationContext);
    }
}
