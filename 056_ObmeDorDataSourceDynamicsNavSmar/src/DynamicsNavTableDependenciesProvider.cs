/*
 * Lists the dimension tables a given table depends on for Nav data sources. Get returns an empty
 * list in two cases: for models at source dimensions version 2 or higher, or when no dimension of
 * the data source has a created pipeline. Only after both checks pass does it read all dimension
 * table mappings and keep the dimension tables whose entry tables include the given table.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UICore;
using Pelvazo.DataSource.Api.Common.Schema;
using System.Threading.Tasks;
using System.Collections.Generic;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using System;
using ObmeDor.Core;
using System.Linq;
using System.Threading;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
	[InstancePerLifetimeScope(As = new[] { typeof(IDataSourceTableDependenciesProvider) })]
	public class DynamicsNavTableDependenciesProvider : IDataSourceTableDependenciesProvider
	{
		private readonly IReadOnlyModel _model;
		private readonly IDynamicsNavFinancialDimensionPipelineResolver _dimensionPipelineResolver;
		private readonly IDimensionTableMappingsProvider _dimensionTableMappingsProvider;
		private readonly IDynamicsNavDimensions _dimensionsProvider;

		public DynamicsNavTableDependenciesProvider(
			IReadOnlyModel model, 
			IDynamicsNavFinancialDimensionPipelineResolver dimensionPipelineResolver,
			IDimensionTableMappingsProvider dimensionTableMappingsProvider,
			IDynamicsNavDimensions dimensionsProvider)
		{
			this._model = model;
			this._dimensionPipelineResolver = dimensionPipelineResolver;
			this._dimensionTableMappingsProvider = dimensionTableMappingsProvider;
			this._dimensionsProvider = dimensionsProvider;
		}

		public IEnumerable<DataSourcePackageId> AppliesTo => new[]
		{
			DynamicsNavPackages.NavPackageId
		};

		public async Task<IReadOnlyList<VirtualTableId>> Get(IConfiguredDataSource dataSource, VirtualTableId tableId, CancellationToken cancellationToken)
		{
			if (_model.SourceDimensionsVersion >= 2)
			{
				return Array.Empty<VirtualTableId>();
			}

			// Checked before the mappings are read, so mappings are fetched only when at least one
			// pipeline exists.
			if (!await ModelHasFinancialDimensions(dataSource, cancellationToken).ConfigureAwait(false))
				return Array.Empty<VirtualTableId>();

			return await GetDimensionTableIds(dataSource, tableId, cancellationToken).ConfigureAwait(false);
		}

		private async Task<IReadOnlyList<VirtualTableId>> GetDimensionTableIds(IConfiguredDataSource dataSource, VirtualTableId tableId, CancellationToken cancellationToken)
		{
			var mappings = await _dimensionTableMappingsProvider.GetAllMappings(dataSource, cancellationToken).ConfigureAwait(false);

			// Each mapping yields a dimension table or null, and the nulls are dropped. Duplicates
			// stay: two mappings matching table T that both point at D give D twice.
			return mappings.Select(m => GetDimensionTableIds(m, tableId))
				.NotNull()
				.ToArray();
		}

		// The individual case needs an exact match with its one entry table. The nav6 case
		// compares against each entry's TableId, and nav7 compares against the entry ids directly.
		// For example, nav6 entries A and B with table B give its DimensionTable, while table C
		// gives null.
		private static VirtualTableId GetDimensionTableIds(IDimensionTableMapping m, VirtualTableId tableId)
		{
			return m.Match<VirtualTableId>(
				individual =>
				{
					return individual.EntryTable == tableId ? individual.DimensionTable : null;
				},
				nav6 =>
				{
					return nav6.EntryTables.Select(t => t.TableId).Contains(tableId) ? nav6.DimensionTable : null;
				},
				nav7 =>
				{
					return nav7.EntryTables.Contains(tableId) ? nav7.DimensionTable : null;
				});
		}

		private async Task<bool> ModelHasFinancialDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
		{
			var dimensions = await _dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false);
			// Any stops at the first dimension with a created pipeline. With no dimensions it is
			// false, so Get returns an empty list.
			return dimensions.Any(d => _dimensionPipelineResolver.IsPipelineCreated(_model, dataSource, d));
		}
	}
}
