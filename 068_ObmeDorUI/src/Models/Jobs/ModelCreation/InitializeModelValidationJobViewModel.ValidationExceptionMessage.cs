using System;
using System.Linq;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public partial class InitializeModelValidationJobViewModel
{
    /// <summary>
    /// The one error message shown when the validation before warehouse and cube creation found
    /// blocking errors: each error's text from the validation message provider, one per line.
    /// </summary>
    private string ValidationExceptionMessage =>
        string.Join(Environment.NewLine, _initializeModelValidationJob.BlockingErrors.Select(_validationMessageProvider.GetMessage));
}
