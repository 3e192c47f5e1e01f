using System.Collections.Concurrent;
using Pelvazo.Logging;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
	/// <summary>
	/// Converts history table schemas between the domain model and the exported saved form; neither
	/// input nor result may be null.
	/// </summary>
	public interface IHistoryTableSchemaConverter
	{
		[Attributes.NotNull]
		SHistoryTableSchema ToSerializationModel([Attributes.NotNull] HistoryTableSchema domain);

		[Attributes.NotNull]
		HistoryTableSchema ToDomainModel([Attributes.NotNull] SHistoryTableSchema serialization);
	}
}
