/*
 * Queues a model process work item under a given model name.
 */
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Controllers.Helper {
	public interface IModelProcessEnqueuer {
		void Enqueue(ModelProcessWorkItem workItem, string modelName);
	}
}
