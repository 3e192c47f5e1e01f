/*
 * Describes the ModelProperties object type over a tuple of general and model-specific properties.
 * Its fields come from AddResourcePropertyFields for ModelResourceProperties.
 */
using GraphQL.Resolvers;
using GraphQL.Types;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.GraphQL
{
    public class ModelPropertiesGraphType : ObjectGraphType<(ResourceProperties, ModelResourceProperties)>
    {
        public ModelPropertiesGraphType()
        {
            Name = "ModelProperties";
            Description = "Metadata about the model that is much cheaper to retrieve";
            
            this.AddResourcePropertyFields<ModelResourceProperties>();
        }
    }
}
