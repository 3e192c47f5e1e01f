using GraphQL.Types;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.GraphQL
{
    /// <summary>
    /// Cheap metadata of a model's data source, read from stored properties; the tuple pairs the shared resource
    /// properties with the data-source-specific ones (as <see cref="Pipeline.PipelinePropertiesGraphType"/> does for
    /// pipelines).
    /// </summary>
    public class DataSourcePropertiesGraphType : ObjectGraphType<(ResourceProperties, DataSourceResourceProperties)>
    {
        public DataSourcePropertiesGraphType()
        {
            Name = "DataSourceProperties";
            Description = "Metadata about the data source that is much cheaper to retrieve";
            this.AddResourcePropertyFields();
            Field(x => x.Item2.DataSourceId, type: typeof(IdGraphType))
                .Name("DataSourceId")
                .Description("Data source domain Id");
            Field(x => x.Item2.PackageId, nullable: true);
            Field(x => x.Item2.DataSourceCode, nullable: true);
            Field(x => x.Item2.IsOffline);
            Field(x => x.Item2.UserDisabled);
        }
    }
}
