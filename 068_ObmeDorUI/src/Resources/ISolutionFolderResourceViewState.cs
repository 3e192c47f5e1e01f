using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources;

/// <summary>
/// The view state of a solution folder (SolutionFolderResourceViewState); a marker written from
/// its implementer, like IModelResourceViewState beside it.
/// </summary>
public interface ISolutionFolderResourceViewState : IResourceViewState
{
}
