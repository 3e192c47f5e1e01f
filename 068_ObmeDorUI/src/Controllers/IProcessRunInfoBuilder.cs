/*
 * Asynchronously builds process run info for one model resource or for all of them, each call
 * cancellable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.UI.Controllers {
	public interface IProcessRunInfoBuilder {
		Task<ProcessRunInfo> CreateProcessRunInfo(Guid modelResourceId, CancellationToken cancellationToken);
		Task<IReadOnlyList<ProcessRunInfo>> CreateAllProcessRunInfos(CancellationToken cancellationToken);
	}
}
