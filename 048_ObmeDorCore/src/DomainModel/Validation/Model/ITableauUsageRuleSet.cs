/*
 * Supplies the validation rules that apply to the model's Tableau usage.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Model;

public interface ITableauUsageRuleSet
{
    IEnumerable<IValidationRule> Rules { get; }
}
