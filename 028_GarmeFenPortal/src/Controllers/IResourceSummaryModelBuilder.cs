/*
 * Builds a resource summary model asynchronously from a view state. The cancellation token lets
 * callers abandon the build.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers;

public interface IResourceSummaryModelBuilder
{
	Task<IResourceSummaryModel> Build(ResourceSummaryViewState viewState, CancellationToken cancellationToken);
}
