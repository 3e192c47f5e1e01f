using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Attributes;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Modules;
using GarmeFen.Core.Cultures;
using Pelvazo.Text;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Tooltips;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Provides tooltips for a given data source.
	/// </summary>
	[SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
	[TypeScriptService]
	public class DataSourceTooltipsController : Controller
	{
		readonly PackagedDataSourcesTooltipProvider mTooltipProvider;
		readonly ICultureProvider mCultureProvider;
		readonly ITooltipsGenerator mTooltipsGenerator;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataSourceTooltipsController"/> class.
		/// </summary>
		public DataSourceTooltipsController(PackagedDataSourcesTooltipProvider tooltipProvider, ICultureProvider cultureProvider, ITooltipsGenerator tooltipsGenerator)
		{
			mTooltipProvider = tooltipProvider;
			mCultureProvider = cultureProvider;
			mTooltipsGenerator = tooltipsGenerator;
		}

		/// <summary>
		/// Gets the tooltips.
		/// </summary>
		/// <param name="dataSourcePackageId">The data source's package identifier.</param>
		/// <param name="dataSourceHelpContextId">The data source's help context identifier.</param>
		/// <returns>The tooltip collection for the specific data source.</returns>
		public async Task<JsonNetResult<ClientTooltipsViewModel>> Tooltips(string dataSourcePackageId,
																		   string dataSourceHelpContextId)
		{
			// A missing package id yields an empty tooltip map, so the client needs no separate
			// not-found handling.
			if (dataSourcePackageId.IsNullOrEmpty())
				return
					JsonNetResult.CreateForTypeScript(new ClientTooltipsViewModel(new Dictionary<string, ClientTooltipViewModel>()));

			var packageId = new DataSourcePackageId(dataSourcePackageId);
			// The lookup is not cancellable, because CancellationToken.None is passed.
			TooltipInfo tooltipInfo = await mTooltipProvider.GetTooltip(packageId, CancellationToken.None);
			return JsonNetResult.CreateForTypeScript(CreateModel(tooltipInfo, dataSourceHelpContextId));
		}
		/// <summary>
		/// Tooltips are generated in the current content culture, and the help context id is passed
		/// through to the generator, which builds the help links. ToDictionary throws if the
		/// generator yields the same key twice.
		/// </summary>
		ClientTooltipsViewModel CreateModel(TooltipInfo tooltipInfo, string dataSourceHelpContextId)
		{
			return new ClientTooltipsViewModel(mTooltipsGenerator
				.Generate(tooltipInfo.TextCollectionProvider, mCultureProvider.ContentCulture, dataSourceHelpContextId)
				.ToDictionary(t => t.Key, t => new ClientTooltipViewModel(t.Value.Title, t.Value.Text, t.Value.HelpUrl)));
		}
	}
}
