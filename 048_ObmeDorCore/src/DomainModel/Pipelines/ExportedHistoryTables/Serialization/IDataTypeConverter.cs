/*
 * Converts a domain SqlDataType to its SDataType serialization form and back; values in both
 * directions, going in and coming out, are annotated NotNull.
 */
using Pelvazo.Logging;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
	internal interface IDataTypeConverter
	{
		[Pelvazo.Attributes.NotNull]
		SDataType ToSerializationModel([Pelvazo.Attributes.NotNull] SqlDataType domain);

		[Pelvazo.Attributes.NotNull]
		SqlDataType ToDomainModel([Pelvazo.Attributes.NotNull] SDataType serialization);
	}
}
