using System;
using System.Diagnostics;
using System.Web.Mvc;
using Serilog;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// Performance monitoring of MVC actions (registered outside the cloud only): each action is timed from
    /// before it runs until it has run; the time is logged at Debug, and at Warning once it reaches the
    /// shared <see cref="MvcPerformance.ConfigInfo.SlowActionThreshold"/>.
    /// </summary>
    public class MvcPerformanceAttribute : ActionFilterAttribute, IControllerFilter
    {
        private readonly object _stopwatchKey = new object();
        private readonly MvcPerformance.ConfigInfo _config;
        private readonly ILogger _logger;

        public MvcPerformanceAttribute(MvcPerformance.ConfigInfo config, ILogger logger)
        {
            _config = config;
            _logger = logger;
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            filterContext.HttpContext.Items[_stopwatchKey] = Stopwatch.StartNew();
        }

        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            if (!(filterContext.HttpContext.Items[_stopwatchKey] is Stopwatch stopwatch))
                return;
            filterContext.HttpContext.Items.Remove(_stopwatchKey);
            var elapsed = stopwatch.Elapsed;
            var action = filterContext.ActionDescriptor;
            _logger.Write(elapsed >= _config.SlowActionThreshold ? Serilog.Events.LogEventLevel.Warning : Serilog.Events.LogEventLevel.Debug,
                          "MVC action {Controller}.{Action} took {ElapsedMilliseconds} ms",
                          action.ControllerDescriptor.ControllerName, action.ActionName, (long)elapsed.TotalMilliseconds);
        }
    }

    public static class MvcPerformance
    {
        /// <summary>
        /// What the performance monitoring of the whole portal shares (one instance in the container).
        /// </summary>
        public class ConfigInfo
        {
            public TimeSpan SlowActionThreshold { get; } = TimeSpan.FromSeconds(5);
        }
    }
}
