/*
 * Converts a domain Collation to its SCollation serialization form and back; both the arguments
 * and the results are marked NotNull.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
	internal interface ICollationConverter
	{
		[Pelvazo.Attributes.NotNull]
		SCollation ToSerializationModel([Pelvazo.Attributes.NotNull] Collation domain);

		[Pelvazo.Attributes.NotNull]
		Collation ToDomainModel([Pelvazo.Attributes.NotNull] SCollation serialization);
	}
}
