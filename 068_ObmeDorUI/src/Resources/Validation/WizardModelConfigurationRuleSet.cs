/*
 * Adapts a data source rule set into an IRuleSet for the model wizard, bound to the model and the
 * configured data source given at construction.
 */
namespace ObmeDor.UI.Resources.Validation;

using System.Collections.Generic;
using System.Threading;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;
using ObmeDor.Serialization;

public class WizardModelConfigurationRuleSet : IRuleSet
{
    private readonly IReadOnlyModel modelState;
    private readonly IConfiguredDataSource dataSource;
    private readonly IDataSourceRuleSet dataSourceRuleSet;

    public WizardModelConfigurationRuleSet(IReadOnlyModel model, IConfiguredDataSource dataSource, IDataSourceRuleSet dataSourceRuleSet)
    {
        this.modelState = model;
        this.dataSource = dataSource;
        this.dataSourceRuleSet = dataSourceRuleSet;
    }

    public IEnumerable<IValidationRule> Rules
    {
        get
        {
            // Calls GetRules again on every read, each time with a new ValidationContext that
            // holds only the model. Because CancellationToken.None is passed, rule gathering
            // cannot be cancelled from here.
            return this.dataSourceRuleSet.GetRules(new ValidationContext { Model = this.modelState }, this.dataSource, CancellationToken.None);
        }
    }
}
