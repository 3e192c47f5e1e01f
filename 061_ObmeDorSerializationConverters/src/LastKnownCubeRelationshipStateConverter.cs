/*
 * Converts the last known state of a cube relationship, made of a primary-key pipeline reference,
 * a name and a list of column mappings, to and from its serialized form. The pipeline reference
 * goes through its own converter, the name is copied, and each mapping is rebuilt by a private
 * helper that sends both its foreign-key and primary-key columns through the column state
 * converter. Mappings keep their order in both directions.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts between <see cref="ILastKnownCubeRelationshipState"/> and <see cref="SLastKnownCubeRelationshipState"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(ILastKnownCubeRelationshipStateConverter) })]
public class LastKnownCubeRelationshipStateConverter : ReferenceTypeConverter<ILastKnownCubeRelationshipState, SLastKnownCubeRelationshipState>,
    ILastKnownCubeRelationshipStateConverter
{

    private readonly IPersistedPipelineReferenceConverter _persistedPipelineReferenceConverter;
    // Used for both ends of every mapping, foreign key and primary key alike.
    private readonly ILastKnownColumnStateConverter _lastKnownColumnStateConverter;
    /// <summary>
    /// Initializes a new instance of the <see cref="LastKnownCubeRelationshipStateConverter"/> class.
    /// </summary>
    public LastKnownCubeRelationshipStateConverter(IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter, ILastKnownColumnStateConverter lastKnownColumnStateConverter)
    {
        _persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
        _lastKnownColumnStateConverter = lastKnownColumnStateConverter;
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SLastKnownCubeRelationshipState ToSerializationModelWhenNotNull(ILastKnownCubeRelationshipState domainModel)
    {
        // Select with ToList builds a new list in the same order; an empty MappingStates gives an
        // empty Mappings list, and a null one makes Select throw ArgumentNullException.
        return new SLastKnownCubeRelationshipState
        {
            PrimaryKeyResourceId = _persistedPipelineReferenceConverter.ToSerializationModel(domainModel.PrimaryKey),
            Name = domainModel.Name,
            Mappings = domainModel.MappingStates.Select(CreateSerializationMapping).ToList()
        };
    }

    private SLastKnownRelationshipMappingState CreateSerializationMapping(ILastKnownMappingState arg)
    {
        return new SLastKnownRelationshipMappingState
        {
            ForeignKey = _lastKnownColumnStateConverter.ToSerializationModel(arg.ForeignKey),
            Id = arg.Id,
            PrimaryKey = _lastKnownColumnStateConverter.ToSerializationModel(arg.PrimaryKey)
        };
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override ILastKnownCubeRelationshipState ToDomainModelWhenNotNull(SLastKnownCubeRelationshipState serializationModel)
    {
        // The same rules hold on the way back: mappings are converted in order into a new list,
        // and a null Mappings throws ArgumentNullException.
        return new LastKnownCubeRelationshipState(_persistedPipelineReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyResourceId), serializationModel.Name, serializationModel.Mappings.Select(CreateDomainMapping).ToList());
    }

    private ILastKnownMappingState CreateDomainMapping(SLastKnownRelationshipMappingState arg)
    {
        // LastKnownMappingState takes the id first, then the foreign key, then the primary key.
        return new LastKnownMappingState(arg.Id, _lastKnownColumnStateConverter.ToDomainModel(arg.ForeignKey), _lastKnownColumnStateConverter.ToDomainModel(arg.PrimaryKey));
    }

}
