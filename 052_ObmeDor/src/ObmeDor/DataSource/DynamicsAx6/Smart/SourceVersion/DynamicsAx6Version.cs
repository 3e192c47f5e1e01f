// The AX 6 release a data source reports (written from DynamicsAx6VersionConverter and its caller
// DynamicsAx6InitializeFinancialDimensionJobsFactory; the same members as the API's wire enum).
namespace ObmeDor.DataSource.DynamicsAx6.Smart.SourceVersion
{
    public enum DynamicsAx6Version
    {
        Unknown,
        RTM,
        R2,
        R3
    }
}
