/*
 * Returns the simple model's global date filter settings as JSON. The settings are read from the
 * loader of the model's date pipeline and wrapped in a
 * SimpleModelGlobalDateFilterSettingsViewModel.
 */
using ObmeDor.UI.Models;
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
    public class SimpleModelGlobalDateFilterSettingsController : Controller
    {
        private readonly ISimpleModelDatePipelineContext _context;
        private readonly GlobalDateFilterSettingsViewModelFactory _globalDateFilterSettingsViewModelFactory;

        public SimpleModelGlobalDateFilterSettingsController(ISimpleModelDatePipelineContext context, GlobalDateFilterSettingsViewModelFactory globalDateFilterSettingsViewModelFactory)
        {
            _context = context;
            _globalDateFilterSettingsViewModelFactory = globalDateFilterSettingsViewModelFactory;
        }

        public JsonNetResult<SimpleModelGlobalDateFilterSettingsViewModel> Load()
        {
            // Only Loader.GlobalDateFilterSettings reaches the factory, so nothing else on the
            // pipeline affects the result. The callback's return value comes back from
            // RunForDatePipeline as viewModel and is serialised unchanged.
            var viewModel = _context.RunForDatePipeline(datePipeline => new SimpleModelGlobalDateFilterSettingsViewModel(_globalDateFilterSettingsViewModelFactory.Build(datePipeline.Loader.GlobalDateFilterSettings)));
            return JsonNetResult.Create(viewModel);
        }
    }
}
