using System;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the processing configuration has a valid list of pipelines.
/// </summary>
internal class ProcessConfigurationPipelineExistsValidationRule : IValidationRule
{
    private IReadOnlyModel model;
    private ProcessConfiguration processConfiguration;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessConfigurationPipelineExistsValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="model">The model.</param>
    /// <param name="processConfiguration">The processing configuration.</param>
    public ProcessConfigurationPipelineExistsValidationRule(IValidationContext validationContext, IReadOnlyModel model, ProcessConfiguration processConfiguration)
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
            return ValidationCode.ProcessConfigurationPipelineMissing;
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
        // "All selected" passes even when the model has no pipelines.
        if (processConfiguration.Options.AllPipelinesSelected)
        {
            return true;
        }

        // Unlike the data-script rule, the ids are compared directly against p.Id with no
        // conversion. Unlike that rule, this one also runs when warehouse processing is off.
        var selectedPipelines = model
            .AllPipelines
            .Where(p => processConfiguration.Options.SelectedPipelineIds.Contains(p.Id))
            .ToList();

        // Counts are compared, not sets. For example, ids {A, B, missing} matched against
        // pipelines {A, B} gives 3 != 2, so the rule fails. Duplicate ids also make the counts
        // differ.
        return processConfiguration.Options.SelectedPipelineIds.Count == selectedPipelines.Count;
    }
}
