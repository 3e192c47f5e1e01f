/*
 * Translates a source-side partition definition into one that names the staging table's column,
 * keeping its start and end dates.
 */
using System;
using OneOf;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public record StagingPartitionDefinition(
		string StagingColumnName,
		DateTime? Start,
		DateTime? End)
	{
		public static StagingPartitionDefinition FromPartitionDefinition(
			PartitionDefinition partitionDefinition,
			ISourceTableMaterializationDefinition materializationDefinition)
		{
			var sourceTableSchema = materializationDefinition.Schemas.SourceTableSchema;
			var stagingSchema = materializationDefinition.Schemas.StagingSchema;
			// The source column is found by name, turned into a column id and resolved in the
			// staging schema; if the chain ends in null, PartitionColumnNotFound is thrown with
			// the source column name.
			return new StagingPartitionDefinition(
				(sourceTableSchema.GetColumn(partitionDefinition.ColumnName)
					   .Safe(FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn)
					   .Safe(sourceColumnId => stagingSchema[sourceColumnId]) ??
					throw new PartitionColumnNotFound(partitionDefinition.ColumnName)).Name.Database,
				partitionDefinition.Start,
				partitionDefinition.End);
		}
	}
}
