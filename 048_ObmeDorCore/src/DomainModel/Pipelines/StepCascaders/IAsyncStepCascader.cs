/*
 * Runs a step cascade update asynchronously, honouring a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

public interface IAsyncStepCascader
{
    Task Update(CancellationToken cancellationToken);
}
