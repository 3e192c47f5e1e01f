/*
 * Supplies the names used for a solution: model, solution and solution folder as localizable
 * strings, plus a DatabaseName.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionNamesProvider
    {
        LocalizableString ModelName { get; }
        DatabaseName DatabaseName { get; }
        LocalizableString SolutionName { get; }
        LocalizableString SolutionFolderName { get; }
    }
}
