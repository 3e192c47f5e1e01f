/*
 * Merges security settings from the existing database into a copy of the new one. MergeRoles runs
 * first because it returns the IDs of the roles to carry over. Those IDs then filter the database,
 * cube and dimension permissions. Data source permissions are copied without that filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using Pelvazo.Text.Xml;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

internal partial class SecurityXmlMerger : IDatabaseXmlMerger
{
    public XElement Merge(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        var mergedXml = new XElement(newDatabaseXml);
        var roleIdsToCopy = MergeRoles(mergedXml, existingDatabaseXml);
        MergeDatabasePermissions(mergedXml, existingDatabaseXml, roleIdsToCopy);
        MergeDataSourcePermissions(mergedXml, existingDatabaseXml);
        MergeCubePermissions(mergedXml, existingDatabaseXml, roleIdsToCopy);
        MergeDimensionPermissions(mergedXml, existingDatabaseXml, roleIdsToCopy);
        return mergedXml;
    }

    private static void MergeDataSourcePermissions(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        var newDataSource = newDatabaseXml.GetDataSource();
        if (newDataSource == null)
        {
            return;
        }
        newDataSource.CloneAndAddChildIfNotNull(existingDatabaseXml.GetDataSource()?.GetDataSourcePermissionsRoot());
    }

    /// <summary>
    /// A permission with no role ID passes null to Contains, which matches only if the list holds
    /// null.
    /// </summary>
    private static bool ShouldCopyPermission(XElement permission, IEnumerable<string> roleIdsToCopy) =>
        roleIdsToCopy.Contains(permission.GetRoleId()?.Value);

    /// <summary>
    /// Excludes the role with ID "PELVAZO Users" and any role with the annotation
    /// "Modeller.IsCreatedByModeller". A role with no ID passes the first test.
    /// </summary>
    private static bool ShouldCopyRole(XElement role) =>
        role.GetId()?.Value != "PELVAZO Users" &&
            role.GetAnnotation("Modeller.IsCreatedByModeller") == null;
}
