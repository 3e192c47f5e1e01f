/*
 * Pairs a plain table with its delete-tracking timestamp type.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto;

public class DeleteTrackingTable
{
    public TableId TableId { get; set; }
    public TimestampTrackingType TimestampTrackingType { get; set; }
}
