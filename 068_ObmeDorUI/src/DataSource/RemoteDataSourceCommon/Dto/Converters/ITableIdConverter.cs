/*
 * Declares two-way conversion between the schema TableId and the transfer TableId. The transfer
 * type is written fully qualified to tell the two apart.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ITableIdConverter {
	TableId FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.TableId tableId);

	Pelvazo.DataSourceProcess.Api.Dto.TableId ToSerializationModel(TableId sourceTable);
}
