using Autofac.AttributeExtensions;
using Pelvazo.DataSource.SageX3.Api.Dto;


namespace ObmeDor.DataSource.SageX3.Smart.Dto
{
    /// <summary>
    /// What SageX3DimensionConverter offers its callers (written from it).
    /// </summary>
    public interface ISageX3DimensionConverter
    {
        SageX3Dimension FromSerializationModel(Pelvazo.DataSource.SageX3.Api.Dto.SageX3Dimension dimension);
    }
}
