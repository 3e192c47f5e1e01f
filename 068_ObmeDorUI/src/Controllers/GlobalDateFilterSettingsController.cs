using ObmeDor.UI.Models;
using System.Linq;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Models.Loader;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Provides a READ interface for the Global Date Filter settings
	/// </summary>
	[TypeScriptService]
	[ResourceController]
	[Pelvazo.Web.Core.Lock(Pelvazo.Web.Core.Controllers.LockType.ReadLock)]
	public class GlobalDateFilterSettingsController : Controller
	{
		/// <summary>
		/// The pipeline whose loader carries the global date filter settings; only its Loader is
		/// read.
		/// </summary>
		private readonly IPipeline<IFromDateSettingsLoader> mPipleline;
		private readonly GlobalDateFilterSettingsViewModelFactory mGlobalDateFilterSettingsViewModelFactory;

		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalDateFilterSettingsController"/> class.
		/// </summary>
		/// <param name="pipline">The pipline.</param>
		/// <param name="globalDateFilterSettingsViewModelFactory"> The factory to create view model from.</param>
		public GlobalDateFilterSettingsController([NotNull] IPipeline<IFromDateSettingsLoader> pipline,
			[NotNull] GlobalDateFilterSettingsViewModelFactory globalDateFilterSettingsViewModelFactory)
		{
			this.mPipleline = pipline;
			mGlobalDateFilterSettingsViewModelFactory = globalDateFilterSettingsViewModelFactory;
		}

		/// <summary>
		/// Loads this instance.
		/// </summary>
		public JsonNetResult<GlobalDateFilterSettingsViewModel> Load()
		{
			// Reads the settings from the loader on every request and builds a new view model, so
			// the response reflects the current loader state.
			var globalDateFilterSettingsViewModel =
				mGlobalDateFilterSettingsViewModelFactory.Build(mPipleline.Loader.GlobalDateFilterSettings);
			return JsonNetResult.Create(globalDateFilterSettingsViewModel);
		}
	}
}
