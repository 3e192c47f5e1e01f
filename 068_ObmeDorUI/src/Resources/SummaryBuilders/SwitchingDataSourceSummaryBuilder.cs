/*
 * Streams the summary of one configured data source as nodes in a fixed order: connection details,
 * properties, advanced settings, parameters, multiple-data-source settings, then extras. A builder
 * matched by package id replaces the generic connection section and supplies the extras. Without a
 * match, the generic builder is used and no extras follow.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.DataSource;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
	public class SwitchingDataSourceSummaryBuilder
	{
		readonly IDataSourceConnectionSummaryDetailsBuilder _dataSourceSettingsSummaryBuilder;
		readonly ISummaryBuilder<IParameterProvider> _parameterProviderBuilder;
		readonly IDataSourcePropertiesSummaryBuilder _dataSourcePropertiesSummaryBuilder;
		readonly IMultipleDataSourceSettingsSummaryBuilder _multipleDataSourceSettingsSummaryBuilder;
		readonly IDataSourceAdvancedSettingsSummaryBuilder _advancedSettingsSummaryBuilder;

		/// <summary>
		/// Copied to a list once, so every Build call searches the same order.
		/// </summary>
		readonly IReadOnlyCollection<IDataSourceSummaryDetailsBuilder> _summaryBuilders;

		public SwitchingDataSourceSummaryBuilder(
			IEnumerable<IDataSourceSummaryDetailsBuilder> summaryBuilders,
			IDataSourceConnectionSummaryDetailsBuilder dataSourceSettingsSummaryBuilder,
			ISummaryBuilder<IParameterProvider> parameterProviderBuilder,
			IDataSourcePropertiesSummaryBuilder dataSourcePropertiesSummaryBuilder,
			IMultipleDataSourceSettingsSummaryBuilder multipleDataSourceSettingsSummaryBuilder,
			IDataSourceAdvancedSettingsSummaryBuilder advancedSettingsSummaryBuilder)
		{
			_dataSourceSettingsSummaryBuilder = dataSourceSettingsSummaryBuilder;
			_parameterProviderBuilder = parameterProviderBuilder;
			_dataSourcePropertiesSummaryBuilder = dataSourcePropertiesSummaryBuilder;
			_multipleDataSourceSettingsSummaryBuilder = multipleDataSourceSettingsSummaryBuilder;
			_advancedSettingsSummaryBuilder = advancedSettingsSummaryBuilder;

			_summaryBuilders = summaryBuilders.ToList();
		}

		public async IAsyncEnumerable<ISummaryNode> Build(IConfiguredDataSource dataSource, [EnumeratorCancellation] CancellationToken cancellationToken = new CancellationToken())
		{
			// Null when no package builder claims this data source. The result decides both the
			// connection section and whether extra nodes are emitted.
			IDataSourceSummaryDetailsBuilder? specificDataSourceSummaryBuilder = GetSpecificDataSourceSummaryBuilder(dataSource);

			// Connection rows are awaited in full and passed straight to the category, so this
			// category is created even when there are no rows, unlike the advanced settings one.
			var connectionInfoSummaryNode = specificDataSourceSummaryBuilder is null
				? new CategoryNode(DataSourceText.ConnectionDetails, (await _dataSourceSettingsSummaryBuilder.BuildConnectionInfoSummary(dataSource).ToListAsync(cancellationToken).ConfigureAwait(false)))
				: new CategoryNode(DataSourceText.ConnectionDetails, (await specificDataSourceSummaryBuilder.BuildConnectionInfoSummary(dataSource).ToListAsync(cancellationToken).ConfigureAwait(false)));

			yield return connectionInfoSummaryNode;

			foreach (ISummaryNode node in _dataSourcePropertiesSummaryBuilder.Build(dataSource))
			{
				yield return node;
			}

			// Goes through CreateCategoryNode, so with zero advanced rows the header category
			// appears without a table.
			yield return CreateCategoryNode(DataSourceText.Header_AdvancedSettings, await _advancedSettingsSummaryBuilder.BuildAdvancedSettingsSummary(dataSource).ToListAsync(cancellationToken).ConfigureAwait(false));

			// The parameter and multiple-source builders are synchronous and never see the
			// cancellation token; only the awaited async sources are cancelled.
			foreach (var node in _parameterProviderBuilder.Build(dataSource))
			{
				yield return node;
			}

			foreach (var node in _multipleDataSourceSettingsSummaryBuilder.Build(dataSource))
			{
				yield return node;
			}

			if (specificDataSourceSummaryBuilder is not null)
			{
				await foreach (ISummaryNode node in specificDataSourceSummaryBuilder.BuildExtraSummary(dataSource).WithCancellation(cancellationToken).ConfigureAwait(false))
				{
					yield return node;
				}
			}
		}

		/// <summary>
		/// If several builders list the same package id, the one earliest in the injected sequence
		/// wins.
		/// </summary>
		IDataSourceSummaryDetailsBuilder? GetSpecificDataSourceSummaryBuilder(IDataSourceProxyConnectionInfo dataSource)
		{
			return _summaryBuilders.FirstOrDefault(b => b.AppliesTo.Contains(dataSource.PackageId));
		}

		/// <summary>
		/// Wraps non-empty rows in a TableNode: two rows give a category holding one table of two
		/// rows, while zero rows give a bare named category.
		/// </summary>
		static CategoryNode CreateCategoryNode(string name, IReadOnlyList<PropertyRowNode> rows) =>
			rows.Any()
				? new CategoryNode(name, new TableNode(rows))
				: new CategoryNode(name);
	}
}
