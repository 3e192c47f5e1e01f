using System;
using Pelvazo.Exceptions;
using ObmeDor.Core.Analytics;
using ObmeDor.CubeClient;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the cube name is not used by another model.
/// </summary>
internal class CubeNameUsedByAnotherModelValidationRule : IValidationRule
{
    private ICubeConnectionProvider cubeConnectionProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="CubeNameUsedByAnotherModelValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="cubeConnectionProvider">The cube connection provider.</param>
    public CubeNameUsedByAnotherModelValidationRule(IValidationContext validationContext, ICubeConnectionProvider cubeConnectionProvider)
    {
        this.cubeConnectionProvider = cubeConnectionProvider;

        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.CubeNameUsedByAnotherModel;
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
            // The message shows the database name, not the display name.
            return new StringFormatArguments((string)ValidationContext.Model.Name.Database);
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // The executor is disposed even when the check throws or returns null.
        using (ICubeCommandExecutor cubeCommandExecutor = cubeConnectionProvider.CreateCommandExecutor(ValidationContext.Model))
        {
            try
            {
                // The result is true when the cube is missing or belongs to this model: the executors
                // report both as Owned (Analysis Services) or DeployedByPelvazo (tabular).
                CubeStatus status = cubeCommandExecutor.CheckCubeStatus();
                return status == CubeStatus.Owned || status == CubeStatus.DeployedByPelvazo;
            }
            catch (Exception e)
            {
                // Fatal exceptions, as decided by AlwaysThrow, are rethrown. Other connection
                // errors give null so the rule reports "unable to determine".
                if (e.AlwaysThrow())
                {
                    throw;
                }

                return null;
            }
        }
    }
}
