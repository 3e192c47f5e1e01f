namespace ObmeDor.Serialization.Converters;

using Autofac;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters;

/// <summary>
/// Converts IRelationshipClauseState to and from its serialization model SRelationshipClause; implemented by <see cref="RelationshipClauseStateConverter"/>.
/// </summary>
public interface IRelationshipClauseStateConverter : ISerializationConverter<IRelationshipClauseState, SRelationshipClause>
{
}
