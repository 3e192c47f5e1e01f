namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts IMutableClauseGroup<Clause> to and from its serialization model SClauseGroup; implemented by <see cref="ClauseGroupConverter"/>.
/// </summary>
public interface IClauseGroupConverter : ISerializationConverter<IMutableClauseGroup<Clause>, SClauseGroup>
{
}
