namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    /// <summary>
    /// The organisation hierarchies that already have a pipeline on the data source.
    /// </summary>
    public interface IDynamicsAxExistingOrgHierarchiesProvider : IDynamicsAxAppliedOrgHierarchiesProvider
    {
    }
}
