/*
 * Public two-way conversion between a HistoryTableSchema and its SHistoryTableSchema serialization
 * model. Inputs and results are annotated NotNull, so null falls outside the contract in either
 * direction.
 */
using System.Collections.Concurrent;
using Pelvazo.Logging;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
	public interface IHistoryTableSchemaConverter
	{
		[Pelvazo.Attributes.NotNull]
		SHistoryTableSchema ToSerializationModel([Pelvazo.Attributes.NotNull] HistoryTableSchema domain);

		[Pelvazo.Attributes.NotNull]
		HistoryTableSchema ToDomainModel([Pelvazo.Attributes.NotNull] SHistoryTableSchema serialization);
	}
}
