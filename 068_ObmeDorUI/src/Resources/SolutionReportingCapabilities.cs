/*
 * Reporting capabilities with explicit values 0 to 2, which stay fixed even if members are
 * reordered.
 */
namespace ObmeDor.UI.Resources
{
    public enum SolutionReportingCapabilities
    {
        UnifiedDataLayer = 0,
        PELVAZOAnalytics = 1,
        TableauAnalytics = 2
    }
}
