/*
 * Defines the GraphQL union returned for a pipeline's loader info, and one object type for each of
 * its five loader kinds. Each member maps one loader-info class to fields that clients read
 * through fragments. A new loader kind needs both a graph type here and a Type<> entry in the
 * union.
 */
using GraphQL.Types;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.GraphQL.Pipeline
{
    /// <summary>
    /// PipelinePropertiesGraphType exposes its LoaderInfo field through this union, which appears
    /// in the schema as LoaderInfo.
    /// </summary>
    public class PipelineLoaderInfoUnionType : UnionGraphType
    {
        public PipelineLoaderInfoUnionType()
        {
            Name = "LoaderInfo";
            Description = "Pipeline loader info";

            Type<FromWarehouseQueryLoaderInfoGraphType>();
            Type<FromDataSourceTableLoaderInfoGraphType>();
            Type<FromDataSourceQueryLoaderInfoGraphType>();
            Type<FromDateSettingsLoaderInfoGraphType>();
            Type<FromPipelineLoaderInfoGraphType>();
        }
    }

    /// <summary>
    /// Exposes only its kind (the type name), so a client can tell this loader kind apart; GraphQL 8
    /// refuses an object type with no fields.
    /// </summary>
    public class FromWarehouseQueryLoaderInfoGraphType : ObjectGraphType<FromWarehouseQueryLoaderInfo>
    {
        public FromWarehouseQueryLoaderInfoGraphType()
        {
            Name = "FromWarehouseQueryLoaderInfo";
            Description = "From Warehouse Query Loader Info";
            // The lambda reads the graph type's Name when the field resolves, so the value is
            // "FromWarehouseQueryLoaderInfo" and changes if the type is renamed.
            Field<StringGraphType, string>("Kind").Resolve(_ => Name);
        }
    }

    public class FromDataSourceTableLoaderInfoGraphType : ObjectGraphType<FromDataSourceTableLoaderInfo>
    {
        public FromDataSourceTableLoaderInfoGraphType()
        {
            Name = "FromDataSourceTableLoaderInfo";
            Description = "FromDataSourceTableLoaderInfo";
            
            // Clients receive the encoded form of the table id, not the id object.
            Field<StringGraphType, string>("default")
                .Name("TableId")
                .Description("The encoded id")
                .Resolve(context => context.Source.TableId.EncodedId);
                
            Field<BooleanGraphType, bool>("default")
                .Name("IncludeTablesFromAdditionalDataSources")
                .Resolve(context => context.Source.IncludeTablesFromAdditionalDataSources);
        }
    }

    public class FromDataSourceQueryLoaderInfoGraphType : ObjectGraphType<FromDataSourceQueryLoaderInfo>
    {
        public FromDataSourceQueryLoaderInfoGraphType()
        {
            Name = "FromDataSourceQueryLoaderInfo";
            Description = "FromDataSourceQueryLoaderInfo";

            // DataSourceId is given the GraphQL ID scalar. The other three fields take their names
            // and types from their expressions.
            Field(x => x.DataSourceId, type: typeof(IdGraphType));
            Field(x => x.DataSourceName);
            Field(x => x.HasCustomSourceFilters);
            Field(x => x.HasGlobalDateFilterEnabled);
        }
    }

    public class FromDateSettingsLoaderInfoGraphType : ObjectGraphType<FromDateSettingsLoaderInfo>
    {
        public FromDateSettingsLoaderInfoGraphType()
        {
            Name = "FromDateSettingsLoaderInfo";
            Description = "FromDateSettingsLoaderInfo";

            // Date-settings loaders expose only the global date filter flag.
            Field(x => x.HasGlobalDateFilterEnabled);
        }
    }

    public class FromPipelineLoaderInfoGraphType : ObjectGraphType<FromPipelineLoaderInfo>
    {
        public FromPipelineLoaderInfoGraphType()
        {
            Name = "FromPipelineLoaderInfo";
            Description = "FromPipelineLoaderInfo";
            
            // Both fields read through SourcePipeline and are renamed, so the schema shows which
            // object the values belong to.
            Field(x => x.SourcePipeline.Name).Name("SourcePipelineName");
            Field(x => x.SourcePipeline.ResourceId, type: typeof(IdGraphType)).Name("SourcePipelineResourceId");
        }
    }
}
