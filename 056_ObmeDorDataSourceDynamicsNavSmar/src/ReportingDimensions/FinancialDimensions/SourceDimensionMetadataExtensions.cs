/*
 * Converts between dimension table mappings and the metadata stored for a source dimension. Pack
 * gathers the entry tables linked to each mapping into one flat array, and Unpack turns those
 * stored values back into TableLink objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
	public static class SourceDimensionMetadataExtensions
	{
		public static DynamicsNavSourceDimensionMetadata Pack(
			this IReadOnlyList<IDimensionTableMapping> tableMappings)
			=> new(tableMappings.SelectMany(DimensionFkTables).Select(fkTable => fkTable.Table).ToArray());

		/// <summary>
		/// Only the third Match case adds tables, and only when its dimension table is the
		/// Dimension Set Entry table. The other cases add none, so mappings without that case pack
		/// to empty metadata.
		/// </summary>
		private static IEnumerable<VirtualTableId> DimensionFkTables(
			IDimensionTableMapping mapping) =>
			mapping.Match<IEnumerable<VirtualTableId>>(
				_ => Array.Empty<VirtualTableId>(),
				_ => Array.Empty<VirtualTableId>(),
				nav7 => nav7.DimensionTable == DynamicsNavSchema.DimensionSetEntry.TableId
					? nav7.EntryTables
					: Array.Empty<VirtualTableId>());

		/// <summary>
		/// Each stored value is wrapped in a TableName and a TableLink, and their order is kept.
		/// </summary>
		public static IReadOnlyList<TableLink> Unpack(this DynamicsNavSourceDimensionMetadata metadata)
			=> metadata.LinkedTables.Select(m => new TableLink(new TableName(m))).ToArray();
	}
}
