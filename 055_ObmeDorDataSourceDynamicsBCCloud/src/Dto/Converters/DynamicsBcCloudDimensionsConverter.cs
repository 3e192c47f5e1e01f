/*
 * Keeps the name as it is and wraps the raw code in DynamicsBcCloudDimensionCode, with no checks
 * on either. It holds no state, so a single instance serves all callers.
 */
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.Dto.Converters
{
    /// <summary>
    /// Turns the API's dimension record into the connector's dimension.
    /// </summary>
    [SingleInstance]
    public class DynamicsBcCloudDimensionsConverter
    {
        public DynamicsBcCloudDimension FromSerializationModel(Pelvazo.DataSource.DynamicsBCCloud.Api.Dto.DynamicsBcCloudDimension dimension)
        {
            return new DynamicsBcCloudDimension(new DynamicsBcCloudDimensionCode(dimension.Code), dimension.Name);
        }
    }
}
