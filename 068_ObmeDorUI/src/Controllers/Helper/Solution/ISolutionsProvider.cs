/*
 * Looks up solutions: installed and custom lists, single installed or custom solutions by Guid,
 * metadata by content key and version, and the available solutions with their latest versions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GarmeFen.Core.Contents;
using GalveDor.Core.ContentModels.V2;
using ObmeDor.UI.Content.Installed;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionsProvider
    {
        IReadOnlyList<InstalledSolutionContent> GetInstalledSolutions();
        IReadOnlyList<InstalledSolutionContent> GetCustomSolutions();
        InstalledSolutionContent GetSolutionContent(System.Guid solutionId);
        InstalledContentMetadata GetSolutionMetadata(string contentKey, string version);
        InstalledSolutionContent GetCustomSolution(System.Guid solutionId);
        /// <summary>
        /// Only the available-solutions lookup is asynchronous; every other member here returns
        /// synchronously.
        /// </summary>
        Task<IReadOnlyCollection<ContentWithLatestVersionMetadata>> GetAvailableSolutions();
    }
}
