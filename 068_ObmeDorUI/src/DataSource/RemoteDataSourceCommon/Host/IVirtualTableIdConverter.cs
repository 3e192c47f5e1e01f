/*
 * Declares a one-way conversion from the host transfer TableId into the schema VirtualTableId.
 */
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using VirtualTableId = Pelvazo.DataSource.Api.Common.Schema.VirtualTableId;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Host;

public interface IVirtualTableIdConverter {
	VirtualTableId FromSerializationModel(TableId tableId);
}
