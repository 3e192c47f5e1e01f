/*
 * Serves the DAX measures of the current pipeline's tabular analytics as JSON for TypeScript
 * clients. One action lists every measure as a view model, and the other wraps a single measure
 * looked up by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers;

[ResourceController]
[TypeScriptService]
[Lock(LockType.Model)]
public class TabularAnalyticsController : Controller
{
    private readonly IPipeline _pipeline;

    public TabularAnalyticsController(
        IPipeline pipeline)
    {
        _pipeline = pipeline;
    }

    public JsonNetResult<IEnumerable<TabularAnalyticsViewModel>> DaxMeasures()
    {
        return JsonNetResult.CreateForTypeScript(_pipeline.Analytics.TabularAnalytics.Values.Select(dax =>
            new TabularAnalyticsViewModel(dax)));
    }

    public JsonNetResult<TabularAnalyticsViewModel> DaxMeasure(Guid measureId)
    {
        // The raw Guid is wrapped in DaxMeasureId to index the TabularAnalytics dictionary; the
        // lookup happens before the view model is built.
        return JsonNetResult.CreateForTypeScript(
            new TabularAnalyticsViewModel(_pipeline.Analytics.TabularAnalytics[new DaxMeasureId(measureId)]));
    }
}
