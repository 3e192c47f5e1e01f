/*
 * Converts a last known relationship state, which is either a cube or a flexible relationship, by
 * dispatching each value to the converter for its kind. Serialization uses the domain value's
 * Match with one branch per kind; deserialization passes a private visitor to the serialized
 * value's Accept, and the visitor forwards to the same two converters. Adding a kind means a new
 * branch in both directions.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts between <see cref="ILastKnownRelationshipState"/> and <see cref="SLastKnownRelationshipState"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(ILastKnownRelationshipStateConverter) })]
public class LastKnownRelationshipStateConverter : ReferenceTypeConverter<ILastKnownRelationshipState, SLastKnownRelationshipState>,
    ILastKnownRelationshipStateConverter
{

    #region Private Fields
    private readonly ILastKnownCubeRelationshipStateConverter _cubeRelationshipStateConverter;
    private readonly ILastKnownFlexibleRelationshipStateConverter _flexibleRelationshipStateConverter;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="LastKnownRelationshipStateConverter"/> class.
    /// </summary>
    public LastKnownRelationshipStateConverter(ILastKnownCubeRelationshipStateConverter cubeRelationshipStateConverter, ILastKnownFlexibleRelationshipStateConverter flexibleRelationshipStateConverter)
    {
        _cubeRelationshipStateConverter = cubeRelationshipStateConverter;
        _flexibleRelationshipStateConverter = flexibleRelationshipStateConverter;
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SLastKnownRelationshipState ToSerializationModelWhenNotNull(ILastKnownRelationshipState domainModel)
    {
        // The explicit type argument makes both branches return the shared serialized base type,
        // so each can return its own subtype from the kind-specific converter.
        return domainModel.Match<SLastKnownRelationshipState>(cube =>
        {
            return _cubeRelationshipStateConverter.ToSerializationModel(cube);
        }, flex =>
        {
            return _flexibleRelationshipStateConverter.ToSerializationModel(flex);
        });
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override ILastKnownRelationshipState ToDomainModelWhenNotNull(SLastKnownRelationshipState serializationModel)
    {
        // A new visitor is built per call, holding only references to the two converters, so
        // nothing is kept between calls.
        return serializationModel.Accept(new LastKnownRelationshipStateToDomainModelConverter(_cubeRelationshipStateConverter, _flexibleRelationshipStateConverter));
    }
    // Accept calls the Visit overload matching the serialized value's runtime kind, so the cube
    // and flexible cases need no type check here.
    private class LastKnownRelationshipStateToDomainModelConverter : ISLastKnownRelationshipStateVisitor<ILastKnownRelationshipState>
    {
        #region Private Fields
        private readonly ILastKnownCubeRelationshipStateConverter _cubeRelationshipStateConverter;
        private readonly ILastKnownFlexibleRelationshipStateConverter _flexibleRelationshipStateConverter;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LastKnownRelationshipStateToDomainModelConverter"/> class.
        /// </summary>
        public LastKnownRelationshipStateToDomainModelConverter(ILastKnownCubeRelationshipStateConverter cubeRelationshipStateConverter, ILastKnownFlexibleRelationshipStateConverter flexibleRelationshipStateConverter)
        {
            _cubeRelationshipStateConverter = cubeRelationshipStateConverter;
            _flexibleRelationshipStateConverter = flexibleRelationshipStateConverter;
        }

        /// <inheritdoc cref="ISLastKnownRelationshipStateVisitor{TResult}.Visit(SLastKnownCubeRelationshipState)"/>
        public ILastKnownRelationshipState Visit(SLastKnownCubeRelationshipState state)
        {
            // Cube states go to the cube converter, which rebuilds the primary-key reference, name
            // and mappings.
            return _cubeRelationshipStateConverter.ToDomainModel(state);
        }

        /// <inheritdoc cref="ISLastKnownRelationshipStateVisitor{TResult}.Visit(SLastKnownFlexibleRelationshipState)"/>
        public ILastKnownRelationshipState Visit(SLastKnownFlexibleRelationshipState state)
        {
            // Flexible states go to the flexible converter, which rebuilds the reference, name and
            // root clause group.
            return _flexibleRelationshipStateConverter.ToDomainModel(state);
        }
    }
}
