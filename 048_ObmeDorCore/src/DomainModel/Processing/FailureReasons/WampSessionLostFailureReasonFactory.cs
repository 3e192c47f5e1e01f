/*
 * Maps a WAMP-session-lost context to its failure reason. Autofac keeps one shared instance,
 * exposed only as that context's factory interface.
 */
using Autofac.AttributeExtensions;
using global::GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(
    As = [typeof(IModellerTaskFailureReasonFactory<WampSessionLostExceptionFailureContext>)])]
public class WampSessionLostFailureReasonFactory
    : IModellerTaskFailureReasonFactory<WampSessionLostExceptionFailureContext>
{
    public IModellerTaskFailureReason Create(WampSessionLostExceptionFailureContext context)
    {
        // The context is passed on unchanged.
        return new WampSessionLostFailureReason(context);
    }
}
