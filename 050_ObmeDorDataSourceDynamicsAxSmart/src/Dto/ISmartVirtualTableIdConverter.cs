/*
 * Converts virtual table identifiers both ways, between the API's DTO TableId and the
 * VirtualTableId schema type.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using DtoVirtualTableId = Pelvazo.DataSource.DynamicsAx.Api.Dto.TableId;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Dto
{
	public interface ISmartVirtualTableIdConverter
	{
		VirtualTableId FromSerializationModel(DtoVirtualTableId tableId);

		DtoVirtualTableId ToSerializationModel(VirtualTableId sourceTable);
	}
}
