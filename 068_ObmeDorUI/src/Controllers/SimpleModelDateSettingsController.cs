/*
 * Returns the simple model's date settings, built from the model's date pipeline and wrapped in a
 * SimpleModelDateSettingsViewModel.
 */
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType = LockType.ResourceSecurity)]
    [ResourceController]
    [TypeScriptService]
    public class SimpleModelDateSettingsController : Controller
    {
        private readonly ISimpleModelDatePipelineContext _context;
        private readonly DateSettingsViewModelFactory _dateSettingsViewModelFactory;

        public SimpleModelDateSettingsController(ISimpleModelDatePipelineContext context, DateSettingsViewModelFactory dateSettingsViewModelFactory)
        {
            _context = context;
            _dateSettingsViewModelFactory = dateSettingsViewModelFactory;
        }

        public JsonNetResult<SimpleModelDateSettingsViewModel> Load()
        {
            // The context hands out the pipeline only through this callback, and the callback's
            // return value comes back as viewModel. The factory builds date settings from the
            // whole pipeline, and this action only adds the outer view model.
            var viewModel = _context.RunForDatePipeline(datePipeline => new SimpleModelDateSettingsViewModel(_dateSettingsViewModelFactory.Build(datePipeline)));
            return JsonNetResult.Create(viewModel);
        }
    }
}
