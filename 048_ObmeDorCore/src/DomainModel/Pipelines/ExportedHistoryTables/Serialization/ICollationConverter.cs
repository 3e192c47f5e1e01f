using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
	/// <summary>
	/// Converts collations between the domain and the saved form; neither input nor result is null.
	/// </summary>
	internal interface ICollationConverter
	{
		[Attributes.NotNull]
		SCollation ToSerializationModel([Attributes.NotNull] Collation domain);

		[Attributes.NotNull]
		Collation ToDomainModel([Attributes.NotNull] SCollation serialization);
	}
}
