/*
 * Serves the configured data source's settings to the client as JSON. AllSettings reads the
 * injected data source's Settings collection, passes it to the view-model factory, and returns the
 * name-to-view-model pairs the factory produces.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.SessionState;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.DataSource;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
	[TypeScriptService]
	[ResourceController]
	[Pelvazo.Web.Core.Lock(Pelvazo.Web.Core.Controllers.LockType.ReadLock)]
	public class DataSourceSettingsController : Controller
	{
		private readonly IConfiguredDataSource _dataSource;
		private readonly DataSourceSettingViewModelFactory _settingViewModelFactory;

		public DataSourceSettingsController([NotNull] IConfiguredDataSource dataSource, [NotNull] DataSourceSettingViewModelFactory settingViewModelFactory)
		{
			_dataSource = dataSource;
			_settingViewModelFactory = settingViewModelFactory;
		}

		public JsonNetResult<IEnumerable<KeyValuePair<string, IDataSourceSettingViewModel>>> AllSettings()
		{
			return JsonNetResult.Create(CreateViewModelsForSettings(_dataSource.Settings));
		}

		private IEnumerable<KeyValuePair<string, IDataSourceSettingViewModel>> CreateViewModelsForSettings(IDataSourceSettingCollection settings)
		{
			// ToList enumerates the factory's sequence here, so every view model is built before
			// the result leaves the action rather than being built later.
			return _settingViewModelFactory.CreateViewModels(settings).ToList();
		}
  }
}
