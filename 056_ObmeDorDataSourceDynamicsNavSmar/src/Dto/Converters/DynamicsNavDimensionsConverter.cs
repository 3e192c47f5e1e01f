/*
 * Turns a dimension received from the API layer into the metadata dimension model. It is
 * registered with Autofac as one shared instance, exposed only through its interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters
{
    [SingleInstance(As = new[] { typeof(IDynamicsNavDimensionsConverter) })]
    public class DynamicsNavDimensionsConverter : IDynamicsNavDimensionsConverter
    {
        public IDynamicsNavDimension FromSerializationModel(Pelvazo.DataSource.DynamicsNav.Api.Dto.DynamicsNavDimension dimension)
        {
            // The raw code string is wrapped in the typed dimension code, and the name is passed
            // through unchanged.
            return new Metadata.DynamicsNavDimension(new DynamicsNavDimensionCode(dimension.Code), dimension.Name);
        }
    }
}
