/*
 * Lists the pipeline's relationships that resolve a non-null primary key and tags each one with
 * whether it is valid for the reference schema. The list is built anew on each call, and the
 * provider is registered with Autofac as a single shared instance behind
 * ILookupRelationshipsProvider.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.UI.Models;

[SingleInstance(As = new[] { typeof(ILookupRelationshipsProvider) })]
public class LookupRelationshipsProvider : ILookupRelationshipsProvider
{
    public IReadOnlyList<LookupRelationship> GetLookupRelationships(IPipeline pipeline, IPipelineTableSchema referenceSchema) =>
        pipeline.AllRelationships
                .Where(r => r.ResolvePrimaryKey() != null)
                .Select(r => new LookupRelationship(r, IsEligibleRelationship(referenceSchema, r)))
                .ToList();

    private static bool IsEligibleRelationship(IPipelineTableSchema referenceSchema, IRelationship relationship) =>
        relationship.IsRelationshipValidForSchema(referenceSchema);
}
