using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Resolves a pipeline's cube relationships for reporting (no file held it; written from its callers: the cube's
/// measure groups, the composite and warehouse keys, the key-mapping rules). A relationship whose primary-key
/// pipeline is missing or no longer valid resolves to nothing; each mapping pairs the foreign key resolved in the
/// pipeline's schema with the primary key resolved in the primary-key pipeline's schema, and a mapping whose column
/// no longer resolves is left out. A reference relationship resolves when both its links are cube relationships that
/// resolve: the intermediate link from the pipeline, the dimension link from the intermediate dimension's pipeline.
/// </summary>
[SingleInstance(As = new[] { typeof(IReportingRelationshipResolver) })]
public class ReportingRelationshipResolver : IReportingRelationshipResolver
{
    public Maybe<IResolvedReportingRelationship> Resolve(IPipeline pipeline, ICubeRelationship relationship)
    {
        var primaryKeyReference = relationship.PrimaryKeyReference;
        if (primaryKeyReference == null || !primaryKeyReference.IsValid)
        {
            return Maybe.None<IResolvedReportingRelationship>();
        }

        var primaryKey = primaryKeyReference.Resolve();
        var mappings = relationship.Mappings
            .Select(m => new ResolvedReportingRelationshipMapping(m.ForeignKey.Resolve(pipeline.Schema), m.PrimaryKey.Resolve(primaryKey.Schema)))
            .Where(m => m.ForeignKey != null && m.PrimaryKey != null)
            .ToList();

        return MaybeEx.Maybe<IResolvedReportingRelationship>(new ResolvedReportingRelationship(relationship.Name, relationship.Description,
            primaryKey, mappings, relationship.IsAttributeRelationship, relationship.IsDefaultRelationship));
    }

    public Maybe<ResolvedReferenceRelationship> Resolve(IPipeline pipeline, IReferenceRelationship relationship)
    {
        var intermediate = relationship.IntermediateDimension.OfType<ICubeRelationship>().SelectMany(r => Resolve(pipeline, r)).FirstOrNone();
        if (!intermediate.HasValue)
        {
            return Maybe.None<ResolvedReferenceRelationship>();
        }

        var dimension = relationship.ReferencedDimension.OfType<ICubeRelationship>()
            .SelectMany(r => Resolve(intermediate.Value.PrimaryKey, r)).FirstOrNone();
        if (!dimension.HasValue)
        {
            return Maybe.None<ResolvedReferenceRelationship>();
        }

        return MaybeEx.Maybe(new ResolvedReferenceRelationship(relationship.Name, relationship.Description, intermediate.Value,
            dimension.Value, relationship.IsDefaultRelationship));
    }

    private sealed record ResolvedReportingRelationship(
        ILocalizableString Name,
        ILocalizableString Description,
        IPipeline PrimaryKey,
        IReadOnlyList<ResolvedReportingRelationshipMapping> Mappings,
        bool IsAttributeRelationship,
        bool IsDefaultRelationship) : IResolvedReportingRelationship;
}
