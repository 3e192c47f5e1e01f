using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using TableId = Pelvazo.DataSource.DynamicsNav.Api.Dto.TableId;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters
{
    /// <summary>
    /// Copies schema and table unchanged, as the AX connector's converter does.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IVirtualTableIdConverter) })]
    public class VirtualTableIdConverter : IVirtualTableIdConverter
    {
        public VirtualTableId FromSerializationModel(TableId tableId)
        {
            return new VirtualTableId(tableId.Schema, tableId.Table);
        }
    }
}
