/*
 * Creates a Reporting Services report view model without taking any arguments.
 */
namespace GarmeFen.Portal.Models
{
    public interface IReportingServicesReportViewModelBuilder
    {
        ReportingServicesReportViewModel Create();
    }
}
