/*
 * Yields Tableau validation rules only while the Tableau feature switch is enabled. At present it
 * yields one rule, the connection check, with a validation context built around the model.
 */
using System;
using System.Collections.Generic;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.Tableau;

namespace ObmeDor.Core.DomainModel.Validation.Model;

public class TableauUsageRuleSet : ITableauUsageRuleSet
{
    private readonly IReadOnlyModel model;
    private readonly ITableauConnectionTester connectionTester;

    public TableauUsageRuleSet(IReadOnlyModel model, ITableauConnectionTester connectionTester)
    {
        this.model = model;
        this.connectionTester = connectionTester;
    }

    /// <summary>
    /// The switch is checked each time Rules is read. When it is off, an empty array is returned.
    /// </summary>
    public IEnumerable<IValidationRule> Rules => ModellerCoreSwitch.Tableau.Enabled ? TableauRules() : Array.Empty<IValidationRule>();

    private IEnumerable<IValidationRule> TableauRules()
    {
        // Each enumeration builds a new context that holds only the model.
        var validationContext = new ValidationContext { Model = model };
        yield return new TableauCanConnectValidationRule(validationContext, connectionTester);
    }
}
