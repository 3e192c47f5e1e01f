/*
 * Declares conversion of the API DTO table id into the common-schema VirtualTableId.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;

using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;
using TableId = Pelvazo.DataSource.DynamicsNav.Api.Dto.TableId;

public interface IVirtualTableIdConverter
{
	/// <summary>
	/// TableId here is the Api.Dto type pinned by the alias above.
	/// </summary>
	VirtualTableId FromSerializationModel(TableId tableId);
}
