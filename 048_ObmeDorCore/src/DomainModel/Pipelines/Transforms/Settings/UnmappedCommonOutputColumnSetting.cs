/*
 * Describes a common output column with no mapping: an output column id, a database object name, a
 * data type and a flag for whether it is optional.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class UnmappedCommonOutputColumnSetting : ICommonOutputColumnSetting
	{
		public UnmappedCommonOutputColumnSetting(
			ColumnId outputColumnId,
			IDatabaseObjectName name,
			DataType dataType,
			bool optional
		)
		{
			OutputColumnId = outputColumnId;
			Name = name;
			DataType = dataType;
			Optional = optional;
		}

		public ColumnId OutputColumnId { get; }
		public IDatabaseObjectName Name { get; }
		public DataType DataType { get; set; }
		/// <summary>
		/// Both the data type and the optional flag can be changed after construction. The id and
		/// the name are fixed.
		/// </summary>
		public bool Optional { get; set; }
	}
}
