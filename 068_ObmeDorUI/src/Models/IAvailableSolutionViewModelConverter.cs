/*
 * Builds an AvailableSolutionViewModel from content with latest-version metadata or from installed
 * solution content, via two ViewModel overloads.
 */
using ObmeDor.UI.Content.Installed;
using GalveDor.Core.ContentModels.V2;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Content.Installed;

namespace ObmeDor.UI.Models
{
    public interface IAvailableSolutionViewModelConverter
    {
        AvailableSolutionViewModel ViewModel(ContentWithLatestVersionMetadata solution);
        AvailableSolutionViewModel ViewModel(InstalledSolutionContent solution);
    }
}
