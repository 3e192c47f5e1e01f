using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.DependencyInjection;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Builds the failure reason based on a failure context.
/// </summary>
[SingleInstance<IModellerTaskFailureReasonBuilder>]
public class ModellerTaskFailureReasonBuilder : 
    IModellerTaskFailureReasonBuilder
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="ModellerTaskFailureReasonBuilder"/> class.
    /// </summary>
    /// <param name="globalContainer">The root global-scope container.</param>
    /// <param name="logger">The injected logger to use</param>
    public ModellerTaskFailureReasonBuilder(IContainer globalContainer, ILogger logger)
    {
        this.container = globalContainer;
        this.logger = logger;
    }

    /// <summary>
    ///     Builds the failure reason for the specified context.
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public IModellerTaskFailureReason? Build(ITaskFailureContext? context)
    {
        // The cast to dynamic picks the Resolve<T> overload by the runtime type of the context, so
        // T is the concrete record type and the factory lookup matches the registered closed
        // generic. Without it T would be ITaskFailureContext and no factory would ever be found. A
        // null context skips resolution and yields null.
        return context.Safe(c => Resolve((dynamic)c));
    }

    private IModellerTaskFailureReason? Resolve<T>(T context) where T : ITaskFailureContext
    {
        // Attempt to resolve the factory for the given context type.
        if (container.TryResolve<IModellerTaskFailureReasonFactory<T>>(out var factory))
        {
            return factory.Create(context);
        }

        // If the factory is not found, log the context type and return null.
        logger.Information("Failed to resolve IModellerTaskFailureReasonFactory<TContext> for context type {ContextType}.", context.GetType().Name);
        return null;
    }

    private IContainer container;
    private ILogger logger;
}
