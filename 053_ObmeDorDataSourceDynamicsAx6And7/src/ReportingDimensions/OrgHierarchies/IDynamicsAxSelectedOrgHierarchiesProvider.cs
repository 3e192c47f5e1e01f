namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    /// <summary>
    /// The organisation hierarchies the user selected.
    /// </summary>
    public interface IDynamicsAxSelectedOrgHierarchiesProvider : IDynamicsAxAppliedOrgHierarchiesProvider
    {
    }
}
