/*
 * Defines a one-member job code enum. Its attributes tie it to a localizable text type and expose
 * it to JavaScript under the given namespace.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    [LocalizableEnum(typeof(AddOrgHierarchiesJobCodeText))]
    [JavaScriptEnum("ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies")]
    public enum AddOrgHierarchiesJobCode
    {
        CreateOrgHierarchiesPipelines
    }
}
