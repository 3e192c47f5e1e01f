using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using Pelvazo.DependencyInjection;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Builds the failure reason based on a failure context.
/// </summary>
[SingleInstance<ITaskFailureReasonBuilder>]
public class TaskFailureReasonBuilder :
    ITaskFailureReasonBuilder
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="TaskFailureReasonBuilder"/> class.
    /// </summary>
    /// <param name="inner">The inner builder, which handles modeller-specific failure contexts.</param>
    public TaskFailureReasonBuilder(IModellerTaskFailureReasonBuilder inner)
    {
        this.inner = inner;
    }

    /// <summary>
    ///     Builds the failure reason based on the provided failure context.
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public ITaskFailureReason? Build(ITaskFailureContext? context)
    {
        // A null inner result stays null, so callers get no reason instead of an adaptor wrapping
        // nothing.
        return inner.Build(context)
            .Safe(r => new TaskFailureReasonAdaptor(r));
    }

    private IModellerTaskFailureReasonBuilder inner;

    private class TaskFailureReasonAdaptor :
        ITaskFailureReason
    {
        public TaskFailureReasonAdaptor(IModellerTaskFailureReason inner)
        {
            this.inner = inner;
        }

        /// <summary>
        /// The category enum is localized here, so modeller reasons only expose the raw category
        /// code.
        /// </summary>
        public string Category => inner.CategoryCode.GetLocalized();

        public string HelpCode => inner.HelpCode;

        public string GetMessage(CultureSet cultures) => inner.GetMessage(cultures);

        /// <summary>
        /// Only reasons that also implement ILogEnricher add log properties; any other reason
        /// returns the logger unchanged.
        /// </summary>
        public ILogger EnrichLogContext(ILogger logger) => (inner as ILogEnricher)?.EnrichLogContext(logger) ?? logger;

        private IModellerTaskFailureReason inner;
    }
}
