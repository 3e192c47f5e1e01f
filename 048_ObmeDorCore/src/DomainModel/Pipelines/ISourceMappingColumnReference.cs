/*
 * A source column given by its id together with its data type.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface ISourceMappingColumnReference
	{
		ColumnId SourceColumnId { get; }

		DataType SourceColumnDataType { get; }
	}
}
