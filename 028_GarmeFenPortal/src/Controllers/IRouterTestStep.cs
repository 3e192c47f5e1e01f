/*
 * A named router test step with an event type, run asynchronously with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Controllers;

public interface IRouterTestStep
{
	string Name { get; }
	string EventType { get; }

	Task<RouterTestStepResult> Run(CancellationToken cancellationToken);
}
