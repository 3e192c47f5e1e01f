/*
 * Stores the database views published for pipelines. Views are stored per pipeline id and read
 * back either for one pipeline or all together in dependency order; all of them can also be
 * cleared at once.
 */
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelinePublishedViewRepository
	{
		IReadOnlyList<Results.DatabaseView> RetrievePublishedViewsInDependencyOrder(CancellationToken cancellationToken);

		IReadOnlyList<Results.DatabaseView> RetrievePipelinePublishedViews(DomainObjectId pipelineId, CancellationToken cancellationToken);

		void StorePublishedView(DomainObjectId pipelineId, Results.DatabaseView view, CancellationToken cancellationToken);

		void ClearPublishedViews(CancellationToken cancellationToken);
	}
}
