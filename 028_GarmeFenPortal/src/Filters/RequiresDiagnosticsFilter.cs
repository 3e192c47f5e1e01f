using System;
using System.Web.Mvc;
using GarmeFen.Portal.Pages.Diagnostics;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// Marks an action (or controller) whose page needs the diagnostics of <see cref="Config"/> to pass first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class RequiresDiagnosticsAttribute : Attribute
    {
        public RequiresDiagnosticsAttribute(DiagnosticsConfig config)
        {
            Config = config;
        }

        public DiagnosticsConfig Config { get; }
    }

    /// <summary>
    /// Runs the diagnostics a <see cref="RequiresDiagnosticsAttribute"/> names before the action; a diagnostic that
    /// fails throws (the checker's exception), which the portal's error handling shows.
    /// </summary>
    public class RequiresDiagnosticsFilter : IControllerFilter
    {
        private readonly Lazy<IDiagnosticsChecker> _checker;

        public RequiresDiagnosticsFilter(Lazy<IDiagnosticsChecker> checker)
        {
            _checker = checker;
        }

        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (ControllerFilterAttributes.Find<RequiresDiagnosticsAttribute>(filterContext.ActionDescriptor) is { } requires)
                _checker.Value.EnsureDiagnosticsPass(requires.Config);
        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
    }
}
