/*
 * Turns the API package's serialized TableLink into the local TableLink by wrapping the
 * foreign-key table string in a TableName and copying the link expression unchanged.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.SageX3.Api.Dto;

namespace ObmeDor.DataSource.SageX3.Smart.Dto
{
    [SingleInstance(As = new[] { typeof(ITableLinkConverter) })]
    public class TableLinkConverter : ITableLinkConverter
    {
        public TableLink FromSerializationModel(Pelvazo.DataSource.SageX3.Api.Dto.TableLink link)
        {
            return new TableLink(new TableName(link.ForeignKeyTable), link.LinkExpression);
        }
    }
}
