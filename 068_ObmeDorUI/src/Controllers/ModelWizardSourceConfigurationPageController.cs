using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Provides information on the model wizard source configuration page.
	/// </summary>
	[TypeScriptService]
	[ResourceController]
	public class ModelWizardSourceConfigurationPageController : Controller
	{
		readonly IConfiguredDataSource mDataSource;
		/// <summary>
		/// Copied into a list once, so the injected sequence is enumerated only on construction.
		/// </summary>
		readonly IReadOnlyCollection<IDataSourceParameterInitializer> _parameterInitializers;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModelWizardSourceConfigurationPageController"/> class.
		/// </summary>
		/// <param name="parameterInitializers">The parameter initializers.</param>
		/// <param name="dataSource">The data source to provide configuration information for.</param>
		// ReSharper disable once SuggestBaseTypeForParameter
		public ModelWizardSourceConfigurationPageController(IEnumerable<IDataSourceParameterInitializer> parameterInitializers,
			[NotNull] IConfiguredDataSource dataSource)
		{
			mDataSource = dataSource;
			_parameterInitializers = parameterInitializers.ToList();
		}
		/// <summary>
		/// Initializes any parameters required to configure access to the database server.
		/// </summary>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>
		/// A task that completes once the parameters have been initialized.
		/// </returns>
		public async Task InitializeSourceParameters(CancellationToken cancellationToken)
		{
			// At most one initializer is used: the first whose AppliesTo matches the data source's
			// package id.
			IDataSourceParameterInitializer parameterInitialiser = ParameterInitializer();

			// A source with no matching initializer needs no parameter setup, so the call
			// completes without doing anything.
			if (parameterInitialiser != null)
				await parameterInitialiser.InitializeParameters(cancellationToken);
		}

		IDataSourceParameterInitializer ParameterInitializer()
		{
			// The cast throws InvalidCastException if the configured data source does not
			// implement IDataSourceProxyConnectionInfo.
			return _parameterInitializers.FirstOrDefault(p => p.AppliesTo == ((IDataSourceProxyConnectionInfo)mDataSource).PackageId);
		}
	}
}
