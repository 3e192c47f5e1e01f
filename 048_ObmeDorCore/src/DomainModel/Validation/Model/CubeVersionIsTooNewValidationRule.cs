using System;
using Pelvazo.Exceptions;
using ObmeDor.Core.Cube;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the cube version is not too high.
/// </summary>
internal class CubeVersionIsTooNewValidationRule : IValidationRule
{
    private ICubeVersionProvider cubeVersionProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="CubeVersionIsTooNewValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="cubeVersionProvider">ICubeVersionProvider.</param>
    public CubeVersionIsTooNewValidationRule(IValidationContext validationContext, ICubeVersionProvider cubeVersionProvider)
    {
        this.cubeVersionProvider = cubeVersionProvider;

        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.CubeIsTooNew;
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
            return new StringFormatArguments();
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        try
        {
            // A null version means the deployed cube has no readable version. The rule then
            // returns null ("unable to determine") rather than failing.
            CubeVersion? cubeVersion = this.cubeVersionProvider.LoadCubeVersion();

            // Versions are compared with the CubeVersion ordering. Equal to the latest passes;
            // anything newer fails.
            return cubeVersion != null ? cubeVersion <= this.cubeVersionProvider.LatestCubeVersion() : null;
        }
        catch (Exception e)
        {
            // Exceptions that AlwaysThrow marks as fatal are rethrown with their stack kept. Any
            // other load failure turns into null, so a cube that cannot be reached does not show
            // up as a version error.
            if (e.AlwaysThrow())
            {
                throw;
            }

            return null;
        }
    }
}
