using Pelvazo.Logging;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
	/// <summary>
	/// Converts SQL data types between the domain and the saved form; no nulls in or out.
	/// </summary>
	internal interface IDataTypeConverter
	{
		[Attributes.NotNull]
		SDataType ToSerializationModel([Attributes.NotNull] SqlDataType domain);

		[Attributes.NotNull]
		SqlDataType ToDomainModel([Attributes.NotNull] SDataType serialization);
	}
}
