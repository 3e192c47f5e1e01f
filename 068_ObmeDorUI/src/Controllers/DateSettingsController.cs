using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Models.Loader;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Security;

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
        private readonly IPipeline _datePipeline;
        private readonly DateSettingsViewModelFactory _dateSettingsViewModelFactory;

        public DateSettingsController(
            [ResourceSubResource(ModelResourceSubResource.DatePipeline)] IPipeline datePipeline, 
            DateSettingsViewModelFactory dateSettingsViewModelFactory)
        {
            _datePipeline = datePipeline;
            _dateSettingsViewModelFactory = dateSettingsViewModelFactory;
        }

        public JsonNetResult<DateSettingsViewModel> Load()
        {
            // The injected pipeline is wrapped so its loader is typed as IFromDateSettingsLoader.
            // The factory can only build date settings from a pipeline of that shape.
            var viewModel = _dateSettingsViewModelFactory.Build(new Pipeline<IFromDateSettingsLoader>(_datePipeline));
            return JsonNetResult.Create(viewModel);
        }
    }
}
