/*
 * Turns a host DTO table id into a VirtualTableId built from its Schema and Table. It keeps no
 * state, and one shared instance is registered.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using TableId = Pelvazo.DataSourceProcess.Host.Api.Dto.TableId;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Host
{
    [SingleInstance(As = new[] { typeof(IVirtualTableIdConverter) })]
    public class VirtualTableIdConverter : IVirtualTableIdConverter
    {
        public VirtualTableId FromSerializationModel(TableId tableId)
        {
            var virtualTableId = new VirtualTableId(tableId.Schema, tableId.Table);
            return virtualTableId;
        }
    }
}
