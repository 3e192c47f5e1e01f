/*
 * Declares two-way conversion between the schema VirtualTableId, brought in by alias, and the
 * transfer TableId from the process Dto namespace.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using VirtualTableId = Pelvazo.DataSource.Api.Common.Schema.VirtualTableId;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface IVirtualTableIdConverter {
	TableId ToSerializationModel(VirtualTableId sourceTable);

	VirtualTableId FromSerializationModel(TableId tableId);
}
