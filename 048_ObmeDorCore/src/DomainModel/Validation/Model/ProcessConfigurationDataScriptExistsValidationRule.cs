using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the processing configuration have a valid list of data scripts.
/// </summary>
internal class ProcessConfigurationDataScriptExistsValidationRule : IValidationRule
{
    private IReadOnlyModel model;
    private ProcessConfiguration processConfiguration;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessConfigurationDataScriptExistsValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="model">The model.</param>
    /// <param name="processConfiguration">The processing configuration.</param>
    public ProcessConfigurationDataScriptExistsValidationRule(
        IValidationContext validationContext,
        IReadOnlyModel model,
        ProcessConfiguration processConfiguration)
    {
        this.model = model;
        this.processConfiguration = processConfiguration;

        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.ProcessConfigurationDataScriptMissing;
        }
    }

    /// <summary>
    /// Gets the current validation context.
    /// </summary>
    public IValidationContext ValidationContext { get; }

    /// <summary>
    /// Gets the severity of a validation result if it fails.
    /// </summary>
    public Severity Severity
    {
        get
        {
            return Severity.Error;
        }
    }

    /// <summary>
    /// Gets a list of arguments to use for formatting the validation message.
    /// </summary>
    public IStringFormatArguments MessageArguments
    {
        get
        {
            return new StringFormatArguments(processConfiguration.Name);
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // Data scripts only matter when the warehouse is processed. Otherwise the rule abstains
        // with null instead of passing.
        if (!processConfiguration.Options.ProcessWarehouse)
        {
            return null;
        }

        // "All selected" passes even when the model has no data scripts.
        if (processConfiguration.Options.AllDataScriptsSelected)
        {
            return true;
        }

        // Each stored id is cast to Guid and wrapped in a DomainObjectId before matching. The id
        // projection is rebuilt for every data script, so the cost grows with scripts times
        // selected ids.
        var selectedDataScripts = model
            .DataScripts
            .Where(p => processConfiguration.Options.SelectedDataScriptIds.Select(id => new DomainObjectId((Guid)id)).Contains(p.Id))
            .ToList();

        // Counts are compared, not sets. For example, 3 selected ids of which only 2 exist gives 3
        // != 2, so the rule fails. A duplicate id that exists counts once among the scripts but
        // twice among the ids, so it also fails.
        return processConfiguration.Options.SelectedDataScriptIds.Count == selectedDataScripts.Count;
    }
}
