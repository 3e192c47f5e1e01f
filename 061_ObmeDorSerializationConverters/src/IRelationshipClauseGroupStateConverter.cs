namespace ObmeDor.Serialization.Converters;

using Autofac;
using System.Linq;
using Pelvazo.Text;
using ObmeDor.SerializationModel;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

/// <summary>
/// Converts IClauseGroupState<IRelationshipClauseState> to and from its serialization model SClauseGroup; implemented by <see cref="RelationshipClauseGroupStateConverter"/>.
/// </summary>
public interface IRelationshipClauseGroupStateConverter : ISerializationConverter<IClauseGroupState<IRelationshipClauseState>, SClauseGroup>
{
}
