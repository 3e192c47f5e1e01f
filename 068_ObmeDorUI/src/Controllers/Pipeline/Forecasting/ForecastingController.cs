using System.Collections.Generic;
using System.Web.Mvc;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using ObmeDor.Core.DomainModel;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Resources;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Pipeline.Forecasting
{
    /// <summary>
    /// Controller for forecasting-related endpoints (calendar options for quantile node configuration).
    /// </summary>
    [ResourceController]
    [Lock(Pelvazo.Web.Core.Controllers.LockType.PipelineUpdate)]
    [TypeScriptService]
    public class ForecastingController : Controller
    {
        /// <summary>
        /// Model passed to the calendar provider on every call; the controller adds no filtering of
        /// its own.
        /// </summary>
        private readonly IReadOnlyModel mdy;
        private readonly IForecastingCalendarOptionProvider mdz;

        /// <summary>
        /// Both dependencies are supplied by the container per request and held without null
        /// checks.
        /// </summary>
        public ForecastingController(IReadOnlyModel model, IForecastingCalendarOptionProvider forecastingCalendarOptionProvider)
        {
            // Stored as given, so the calendar list always reflects this model instance.
            this.mdy = model;
            this.mdz = forecastingCalendarOptionProvider;
        }

        /// <summary>
        /// Returns all valid calendars that can be used for forecasting (Quantile calendar selection).
        /// </summary>
        public JsonNetResult<IEnumerable<ForecastingCalendarOption>> GetAllCalendars() => 
            JsonNetResult.Create(mdz.GetForecastingCalendarOptions(mdy));
    }
}
