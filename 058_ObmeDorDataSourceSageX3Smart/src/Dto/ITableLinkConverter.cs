using Autofac.AttributeExtensions;
using Pelvazo.DataSource.SageX3.Api.Dto;


namespace ObmeDor.DataSource.SageX3.Smart.Dto
{
    /// <summary>
    /// What TableLinkConverter offers its callers (written from it).
    /// </summary>
    public interface ITableLinkConverter
    {
        TableLink FromSerializationModel(Pelvazo.DataSource.SageX3.Api.Dto.TableLink link);
    }
}
