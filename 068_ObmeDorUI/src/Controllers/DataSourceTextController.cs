using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Modules;
using Pelvazo.Text;
using Pelvazo.Web.Core.Mvc;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Web.Core.Scripts;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Provides text for a given data source.
	/// </summary>
	[SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
	[TypeScriptService]
	public class DataSourceTextController : Controller
	{
		readonly PackagedDataSourcesTextProvider mTextProvider;
		/// <summary>
		/// Initializes a new instance of the <see cref="DataSourceTextController"/> class.
		/// </summary>
		public DataSourceTextController(PackagedDataSourcesTextProvider textProvider)
		{
			mTextProvider = textProvider;
		}
		
		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <param name="dataSourcePackageId">The data source's package identifier.</param>
		/// <returns>The text collection for the specified data source.</returns>
		public async Task<JsonNetResult<ClientTextCollectionViewModel>> Text(string dataSourcePackageId)
		{
			// A null or empty package id gets an empty text collection instead of building a
			// DataSourcePackageId from it.
			if (dataSourcePackageId.IsNullOrEmpty())
			{
				return JsonNetResult.CreateForTypeScript(new ClientTextCollectionViewModel(new Dictionary<string, string>()));
			}
			var packageId = new DataSourcePackageId(dataSourcePackageId);
			// CancellationToken.None means the lookup runs to completion even if the client
			// disconnects.
			var text = await mTextProvider.GetText(packageId, CancellationToken.None);
			return JsonNetResult.CreateForTypeScript(CreateModel(text));
		}

		/// <summary>
		/// Copies the entry's values into a plain dictionary so the client receives a flat key to
		/// text map.
		/// </summary>
		static ClientTextCollectionViewModel CreateModel(ClientTextEntry clientTextEntry)
		{
			return new ClientTextCollectionViewModel(clientTextEntry.Values.ToDictionary());
		}
	}
}
