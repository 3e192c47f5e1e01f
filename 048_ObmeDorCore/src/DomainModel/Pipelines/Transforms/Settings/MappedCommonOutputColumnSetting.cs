/*
 * Describes a common output column that is mapped to an output column id, with a database object
 * name and a data type.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class MappedCommonOutputColumnSetting : ICommonOutputColumnSetting
	{
		public MappedCommonOutputColumnSetting(
			ColumnId outputColumnId,
			IDatabaseObjectName name,
			DataType dataType
		)
		{
			OutputColumnId = outputColumnId;
			Name = name;
			DataType = dataType;
		}

		public ColumnId OutputColumnId { get; }
		public IDatabaseObjectName Name { get; }
		/// <summary>
		/// The data type can be changed after construction. The id and the name cannot.
		/// </summary>
		public DataType DataType { get; set; }
	}
}
