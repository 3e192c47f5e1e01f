/*
 * Describes a pipeline through a pair made of the generic resource properties and the
 * pipeline-specific properties, without hydrating the pipeline. Common fields come from the first
 * item and pipeline fields from the second. Two further fields lead on to the full pipeline
 * resource and to the properties of its model ancestor.
 */
using GraphQL.Types;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing;
using ObmeDor.UI.Resources;
using Pelvazo.Serialization;
using Pelvazo.Collections;
using ObmeDor.UI.Helper;
using ResourceHelper = ObmeDor.UI.Helper.ResourceHelper;

namespace ObmeDor.UI.Controllers.GraphQL.Pipeline
{
    public class PipelinePropertiesGraphType : ObjectGraphType<(ResourceProperties, PipelineResourceProperties)>
    {
        public PipelinePropertiesGraphType(IInsecureResourceService insecureResourceService)
        {
            Name = "PipelineProperties";
            Description = "Metadata about the pipeline that is much cheaper to retrieve";
            this.AddResourcePropertyFields();
            Field(x => x.Item2.PipelineId, type: typeof(IdGraphType))
                .Name("PipelineId")
                .Description("Pipeline domain Id");
            Field(x => x.Item2.DimensionAnalyticsEnabled);
            Field(x => x.Item2.HasHistoryStep);
            Field(x => x.Item2.WarehouseTableName);
            Field(x => x.Item2.DimensionAnalyticsLiteMode);
            Field(x => x.Item2.MeasureGroupAnalyticsEnabled);
            Field<LoaderInfo>(x => x.Item2.LoaderInfo, type: typeof(PipelineLoaderInfoUnionType));
            // Loads the full resource by the properties' id, so a client can move from these cheap
            // fields to the hydrated Pipeline type.
            Field(typeof(PipelineGraphType), "Pipeline",
                resolve: c => insecureResourceService.GetResourceForRead(c.Source.Item1.Id));
            // This field is not wrapped in NonNull, unlike Pipeline's Model field, which throws
            // when there is no model ancestor. Here an empty Maybe yields its OrNullable result.
            Field<ModelPropertiesGraphType>("ModelProperties",
                resolve: x =>
                {
                    Maybe<ResourceProperties> maybe = ResourceHelper.FindResourcePropertiesInAncestors<ModelResource>(x.Source.Item1);
                    return maybe.Select(p => (p, p.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>())).OrNullable();
                });
        }
    }
}
