/*
 * Lists organization kinds. None comes first, so it has the value 0 and is the default of an unset
 * field.
 */
namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public enum OrganizationType
    {
        None,
        LegalEntity,
        Department,
        CostCenter,
        BusinessUnit,
        ValueStream,
        RetailChannel
    }
}
