/*
 * Maps a foreign key source column to a primary key source column.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface ISourceColumnMapping
	{
		ISourceMappingColumnReference ForeignKeyColumnReference { get; }

		ISourceMappingColumnReference PrimaryKeyColumnReference { get; }
	}
}
