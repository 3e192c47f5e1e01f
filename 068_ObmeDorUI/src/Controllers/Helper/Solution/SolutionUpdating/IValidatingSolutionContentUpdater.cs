/*
 * Asynchronously updates solution content and reports one UpdateSolutionResult: success or one of
 * six named failure reasons, localized and exported to JavaScript.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
    public interface IValidatingSolutionContentUpdater
    {
        Task<UpdateSolutionResult> UpdateSolution(CancellationToken cancellationToken);
    }

    [LocalizableEnum(typeof(SolutionText))]
    [Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI")]
    public enum UpdateSolutionResult
    {
        /// <summary>
        /// Successful takes the implicit value 0 and the rest follow declaration order, so
        /// inserting a member shifts every later number.
        /// </summary>
        Successful,
        MultipleModelResources,
        DevelopmentFolderDoesNotExist,
        NoModelResource,
        SolutionNameIsEmpty,
        NoDataSource,
        OfflineDataSource
    }
}
