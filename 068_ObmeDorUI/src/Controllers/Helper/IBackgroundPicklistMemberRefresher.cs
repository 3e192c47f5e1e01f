/*
 * Queues a background picklist member refresh for a pipeline, bounded by a timeout.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper {
	public interface IBackgroundPicklistMemberRefresher {
		void QueueRefresh(Guid modelResourceId, IPipeline pipeline, TimeSpan timeout);
	}
}
