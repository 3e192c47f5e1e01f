/*
 * Defines the GraphQL object type for model resources, which implements the Resource interface.
 * Besides the database name, it lists the model's data sources and pipelines. Each list is found
 * by searching the model's descendant resources for one resource type through the insecure
 * resource service. Each entry pairs the general properties with the type-specific extended
 * properties, so the property graph types can read both.
 */
using System.Collections.Generic;
using System.Linq;
using GraphQL;
using GraphQL.Resolvers;
using GraphQL.Types;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.GraphQL
{
    public class ModelGraphType : ObjectGraphType<ModelResource>
    {
        private readonly IInsecureResourceService _insecureResourceService;

        public ModelGraphType(IInsecureResourceService insecureResourceService)
        {
            this.AddResourceInterface();
            Name = "Model";
            _insecureResourceService = insecureResourceService;

            // Reads the database name from the model's Data.
            Field(x => x.Data.DatabaseName).Description("Database name");

            // The list and its items are declared non-null, so a null element in the resolved
            // sequence would be a GraphQL error. The second tuple item comes from OfTypeOrDefault
            // on ExtendedProperties.
            Field<NonNullGraphType<ListGraphType<NonNullGraphType<DataSourcePropertiesGraphType>>>, IEnumerable<(ResourceProperties, DataSourceResourceProperties)>>("default")
                .Name("DataSources")
                .Description("Data Sources")
                .Resolve(context => GetPropertiesFor<DataSourceResource>(context.Source.Id)
                                    .Select(p => (p, p.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>())));

            // Follows the same pattern as DataSources, using the pipeline resource type and
            // pipeline extended properties.
            Field<NonNullGraphType<ListGraphType<NonNullGraphType<Pipeline.PipelinePropertiesGraphType>>>, IEnumerable<(ResourceProperties, PipelineResourceProperties)>>("default")
                .Name("Pipelines")
                .Resolve(context => GetPropertiesFor<PipelineResource>(context.Source.Id)
                    .Select(p => (p, p.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>())));
        }

        /// <summary>
        /// Returns the property records of every descendant of modelId whose resource type matches
        /// T, using CachedResourceTypeFilter&lt;T&gt;. Full resources are not loaded.
        /// </summary>
        private IEnumerable<ResourceProperties> GetPropertiesFor<T>(Guid modelId) where T : Resource
        {
            return _insecureResourceService.SearchDescendantResourceProperties(modelId, new CachedResourceTypeFilter<T>());
        }
    }
}
