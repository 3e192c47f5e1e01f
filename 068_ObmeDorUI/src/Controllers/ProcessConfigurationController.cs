/*
 * Serves process configurations from the model resource's data as view models. Every view model
 * receives the same daily and interval schedule factories and clock. Both endpoints therefore
 * build view models the same way, whether the whole list or a single configuration is requested.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Models.ModelProcess;
using NodaTime;

namespace ObmeDor.UI.Controllers
{
    [Lock(Pelvazo.Web.Core.Controllers.LockType.Write)]
    [ResourceController]
    [TypeScriptService]
    public class ProcessConfigurationController : Controller
    {
        private readonly ModelResource _modelResource;
        private readonly DailyScheduleFactory _dailyScheduleFactory;
        private readonly IntervalScheduleFactory _intervalScheduleFactory;
        private readonly IClock _clock;

        public ProcessConfigurationController(
            ModelResource modelResource,
            DailyScheduleFactory dailyScheduleFactory,
            IntervalScheduleFactory intervalScheduleFactory,
            IClock clock)
        {
            _modelResource = modelResource;
            _dailyScheduleFactory = dailyScheduleFactory;
            _intervalScheduleFactory = intervalScheduleFactory;
            _clock = clock;
        }

        public JsonNetResult<IEnumerable<ProcessConfigurationViewModel>> ProcessConfigurations()
        {
            // The projection is lazy, so ProcessConfigurations is read and view models are created
            // only when the sequence is enumerated.
            return JsonNetResult.Create(_modelResource.Data.ProcessConfigurations.Select(p => new ProcessConfigurationViewModel(p, _dailyScheduleFactory, _intervalScheduleFactory, _clock)));
        }

        public JsonNetResult<ProcessConfigurationViewModel> ProcessConfiguration(System.Guid processConfigurationId)
        {
            // Single throws InvalidOperationException when no configuration has the given Id or
            // when more than one does. An unknown or duplicated Id therefore fails the request
            // rather than producing a null model.
            return JsonNetResult.Create(new ProcessConfigurationViewModel(_modelResource.Data.ProcessConfigurations.Single(p => p.Id == processConfigurationId), _dailyScheduleFactory, _intervalScheduleFactory, _clock));
        }
    }
}
