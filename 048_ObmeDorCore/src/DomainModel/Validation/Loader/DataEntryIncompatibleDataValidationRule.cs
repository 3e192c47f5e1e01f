/*
 * Validation rule that fails when any cell of a loader's data falls into one particular case of
 * the cell's Match. Its message names the pipeline from the validation context.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

public class DataEntryIncompatibleDataValidationRule : IValidationRule
{
    private readonly IValidationContext _validationContext;
    private readonly IFromDataEntryLoader _loader;

    public DataEntryIncompatibleDataValidationRule(
        IValidationContext validationContext,
        IFromDataEntryLoader loader)
    {
        _validationContext = validationContext;
        _loader = loader;
    }

    public Enum Code => ValidationCode.DataEntryIncompatibleData;

    public IValidationContext ValidationContext => _validationContext;

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_validationContext.Pipeline.Name.Display.Value);

    /// <summary>
    /// Flattens the loader's data into single cells. It passes only when none of those cells is
    /// incompatible.
    /// </summary>
    public bool? Validate()
    {
        return _loader.Data
            .Flatten()
            .Where(IsIncompatibleData)
            .None();
    }

    /// <summary>
    /// Only the sixth of the seven Match cases counts as incompatible; every other case returns
    /// false.
    /// </summary>
    private static bool IsIncompatibleData(DataEntryCell dataEntryCell)
    {
        return dataEntryCell.Match(
            _ => false,
            _ => false,
            _ => false,
            _ => false,
            _ => false,
            _ => true,
            _ => false
        );
    }
}
