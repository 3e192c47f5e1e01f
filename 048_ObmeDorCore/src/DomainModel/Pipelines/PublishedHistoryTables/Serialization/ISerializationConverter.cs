/*
 * Converts in both directions between a domain type and its serialization model, with non-null
 * inputs and results.
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization;

internal interface ISerializationConverter<TDomain, TSModel>
{
    [NotNull]
    TSModel ToSerializationModel([NotNull] TDomain domain);

    [NotNull]
    TDomain ToDomainModel([NotNull] TSModel serialization);
}
