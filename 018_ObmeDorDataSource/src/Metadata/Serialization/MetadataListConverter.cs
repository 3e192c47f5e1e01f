/*
 * Lifts a single-element metadata converter to whole lists, converting each element in order in
 * both directions.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.DataSource.Metadata.Serialization;

public class MetadataListConverter<TDomain, TSerialization>(IMetadataSerializationConverter<TDomain, TSerialization> elementConverter) : IMetadataSerializationConverter<IReadOnlyList<TDomain>, IReadOnlyList<TSerialization>>
{
    private readonly IMetadataSerializationConverter<TDomain, TSerialization> _elementConverter = elementConverter;

    /// <summary>
    /// Each call builds a new List of the same length as its input, so an empty input gives an
    /// empty list. A null list makes LINQ's Select throw ArgumentNullException.
    /// </summary>
    public IReadOnlyList<TSerialization> ToSerializationModel(IReadOnlyList<TDomain> domainModel)
        => domainModel.Select(d => _elementConverter.ToSerializationModel(d)).ToList();

    public IReadOnlyList<TDomain> ToDomainModel(IReadOnlyList<TSerialization> serializationModel)
        => serializationModel.Select(s => _elementConverter.ToDomainModel(s)).ToList();
}
