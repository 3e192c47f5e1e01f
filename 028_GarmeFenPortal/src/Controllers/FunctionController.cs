/*
 * Supplies tooltip content for function expressions, looked up by resource id. Tooltip returns
 * rich tooltip markup as a string. TooltipSummary returns a structured summary as JSON. Both read
 * the resource through the insecure resource service and yield null when no resource is found.
 */
using System;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.WebServices;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class FunctionController : Controller
    {
        private readonly IInsecureResourceService insecureResourceService;
        private readonly FunctionTooltipBuilder tooltipBuilder;
        private readonly FunctionSummaryBuilder summaryBuilder;

        public FunctionController(IInsecureResourceService insecureResourceService, FunctionTooltipBuilder tooltipBuilder, FunctionSummaryBuilder summaryBuilder)
        {
            this.insecureResourceService = insecureResourceService;
            this.tooltipBuilder = tooltipBuilder;
            this.summaryBuilder = summaryBuilder;
        }

        public string Tooltip(Guid resourceId)
        {
            // This is a direct cast, so a null lookup stays null, but a resource of another type
            // throws InvalidCastException instead of falling into the null branch.
            var expr = (ExpressionTemplate)insecureResourceService.GetResourceForRead(resourceId);
            if (expr != null)
                return tooltipBuilder.BuildRichTooltip(expr);

            return null;
        }

        public JsonNetResult<FunctionSummary> TooltipSummary(Guid resourceId)
        {
            var expr = (ExpressionTemplate)insecureResourceService.GetResourceForRead(resourceId);
            // A missing resource still produces a JSON response, whose payload is null, instead of
            // an error.
            return JsonNetResult.Create(expr == null ? null : summaryBuilder.Build(expr));
        }
    }
}
