/*
 * Pairs a company table with its delete-tracking timestamp type.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto;

public class DeleteTrackingCompanyTable
{
    public CompanyTableId CompanyTableId { get; set; }
    public TimestampTrackingType TimestampTrackingType { get; set; }
}
