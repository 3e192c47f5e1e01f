/*
 * Returns either a validated solution folder, which may itself be absent, or a sequence of
 * solution-folder errors.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Experimental;

namespace ObmeDor.UI.Resources
{
    public interface IValidatedSolutionFolderWithErrorsProvider
    {
        Result<Maybe<ValidatedSolutionFolder>,IEnumerable<ISolutionFolderError>> GetSolutionFolder();
    }
}
