using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Models.Loader;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// Returns the date settings of the model's date pipeline, which is injected as a sub-resource.
    /// </summary>
    [Lock(LockType = LockType.ResourceSecurity)]
    [ResourceController]
    [TypeScriptService]
    public class DateSettingsController : Controller
    {
        private readonly ISimpleModelDatePipelineContext _datePipeline;
        private readonly DateSettingsViewModelFactory _dateSettingsViewModelFactory;

        public DateSettingsController(
            ISimpleModelDatePipelineContext datePipeline, 
            DateSettingsViewModelFactory dateSettingsViewModelFactory)
        {
            _datePipeline = datePipeline;
            _dateSettingsViewModelFactory = dateSettingsViewModelFactory;
        }

        public JsonNetResult<DateSettingsViewModel> Load()
        {
            // The model's date pipeline comes from the context (the sub-resource injection is in no part),
            // typed with its IFromDateSettingsLoader. The factory can only build date settings from a pipeline of that shape.
            var viewModel = _datePipeline.RunForDatePipeline(_dateSettingsViewModelFactory.Build);
            return JsonNetResult.Create(viewModel);
        }
    }
}
