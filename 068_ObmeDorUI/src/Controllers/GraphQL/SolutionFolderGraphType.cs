/*
 * Exposes a solution folder resource to GraphQL with its time zone id and the models and merges
 * found beneath it. Both lists come from the resource service's descendant search, filtered to one
 * resource type and then cast to that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GraphQL.Types;

using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.GraphQL {
    public class SolutionFolderGraphType : ObjectGraphType<SolutionFolderResource> {
        private readonly IInsecureResourceService _insecureResourceService;

        public SolutionFolderGraphType(IInsecureResourceService insecureResourceService) {
            this.AddResourceInterface();
            Name = "SolutionFolder";
            Description = "Solution folder fields";
            _insecureResourceService = insecureResourceService;
            // This is an expression field with nullable set to false, so TimeZoneId is a non-null
            // string taken from the wrapped Value.
            Field<string>(x => x.Data.TimeZoneId.Value, false)
                .Name("TimeZoneId")
                .Description("Solution folder TimeZone Id");
            Field<NonNullGraphType<ListGraphType<NonNullGraphType<ModelGraphType>>>>()
                .Name("Models")
                .Description("Models inside the solution folder")
                .Resolve(context => Models(context.Source.Id));
            Field<NonNullGraphType<ListGraphType<NonNullGraphType<MergeGraphType>>>>()
                .Name("Merges")
                .Resolve(context => Merges(context.Source.Id));
        }

        private IEnumerable<ModelResource> Models(Guid solutionFolderId)
            => _insecureResourceService
              .SearchDescendantResources(solutionFolderId, new ResourceTypeFilter(new[] { typeof(ModelResource) }))
              .Cast<ModelResource>();

        private IEnumerable<MergeResource> Merges(Guid solutionFolderId)
            => _insecureResourceService
              .SearchDescendantResources(solutionFolderId, new ResourceTypeFilter(new[] { typeof(MergeResource) }))
              .Cast<MergeResource>();
    }
}
