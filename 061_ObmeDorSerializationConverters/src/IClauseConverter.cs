namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core;

/// <summary>
/// Converts Clause to and from its serialization model SClause; implemented by <see cref="ClauseConverter"/>.
/// </summary>
public interface IClauseConverter : ISerializationConverter<Clause, SClause>
{
}
