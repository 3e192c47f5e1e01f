/*
 * Turns a serialized Sage X3 dimension from the API package into the local SageX3Dimension by
 * copying its name and wrapping its code string in a SageX3DimensionCode.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.SageX3.Api.Dto;

namespace ObmeDor.DataSource.SageX3.Smart.Dto
{
    [SingleInstance(As = new[] { typeof(ISageX3DimensionConverter) })]
    public class SageX3DimensionConverter : ISageX3DimensionConverter
    {
        public SageX3Dimension FromSerializationModel(Pelvazo.DataSource.SageX3.Api.Dto.SageX3Dimension dimension)
        {
            return new SageX3Dimension(dimension.Name, new SageX3DimensionCode(dimension.Code));
        }
    }
}
