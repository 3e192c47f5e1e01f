/*
 * Contravariant in the context type, so a factory for ITaskFailureContext can serve wherever a
 * factory for a derived context is required.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    [RegisterAllImplementations]
    public interface IModellerTaskFailureReasonFactory<in TFailureContext>
        where TFailureContext : ITaskFailureContext
    {
        IModellerTaskFailureReason Create(TFailureContext context);
    }
}
