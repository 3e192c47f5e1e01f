/*
 * Declares an asynchronous operation that applies an ISqlStep's expression within its pipeline and
 * can be cancelled through the supplied token.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface ISqlStepExpressionApplier
    {
        Task Apply(IPipeline pipeline, ISqlStep step, CancellationToken cancellationToken);
    }
}
