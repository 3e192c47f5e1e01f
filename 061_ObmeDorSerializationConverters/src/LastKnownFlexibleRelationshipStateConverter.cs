/*
 * Converts the last known state of a flexible relationship to and from its serialized form.
 * Instead of a list of column mappings, the relationship's conditions sit in one root clause
 * group, which is handed whole to the clause group converter; the primary-key pipeline reference
 * goes through its own converter and the name is copied.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts between <see cref="ILastKnownFlexibleRelationshipState"/> and <see cref="SLastKnownFlexibleRelationshipState"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(ILastKnownFlexibleRelationshipStateConverter) })]
public class LastKnownFlexibleRelationshipStateConverter : ReferenceTypeConverter<ILastKnownFlexibleRelationshipState, SLastKnownFlexibleRelationshipState>,
    ILastKnownFlexibleRelationshipStateConverter
{

    private readonly IPersistedPipelineReferenceConverter _persistedPipelineReferenceConverter;
    // Converts the whole root clause group in one call, so any nesting below the root is left to
    // that converter.
    private readonly IRelationshipClauseGroupStateConverter _clauseGroupConverter;
    /// <summary>
    /// Initializes a new instance of the <see cref="LastKnownFlexibleRelationshipStateConverter"/> class.
    /// </summary>
    public LastKnownFlexibleRelationshipStateConverter(IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter, IRelationshipClauseGroupStateConverter clauseGroupConverter)
    {
        _persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
        _clauseGroupConverter = clauseGroupConverter;
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SLastKnownFlexibleRelationshipState ToSerializationModelWhenNotNull(ILastKnownFlexibleRelationshipState domainModel)
    {
        // The pipeline reference converter has the same interface type the cube relationship
        // converter uses, so both relationship kinds serialize their primary key the same way.
        return new SLastKnownFlexibleRelationshipState
        {
            PrimaryKeyResourceId = _persistedPipelineReferenceConverter.ToSerializationModel(domainModel.PrimaryKey),
            Name = domainModel.Name,
            RootClauseGroup = _clauseGroupConverter.ToSerializationModel(domainModel.RootClauseGroup)
        };
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override ILastKnownFlexibleRelationshipState ToDomainModelWhenNotNull(SLastKnownFlexibleRelationshipState serializationModel)
    {
        // Constructor order is pipeline reference, name, root clause group, matching the order the
        // serialized fields are set in above.
        return new LastKnownFlexibleRelationshipState(_persistedPipelineReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyResourceId), serializationModel.Name, _clauseGroupConverter.ToDomainModel(serializationModel.RootClauseGroup));
    }
}
