/*
 * Copies security from the database XML the server holds into the newly generated XML. MergeRoles
 * adds the roles the new XML lacks and returns their IDs. The permission steps then pass those IDs
 * to ShouldCopyPermission when copying permissions at database, cube and dimension level.
 * MergeRoles must run first, because its result is the filter the other three steps take.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

// The Merge* steps Merge calls (no file held them): roles made on the server (not by the modeller) and
// their permissions are carried from the existing database into the new one.
internal partial class SecurityXmlMerger
{
    private static IReadOnlyList<string> MergeRoles(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        // IDs are compared as strings, and a role without an ID gives null. So when any new role
        // lacks an ID, an existing role that also lacks one counts as already present.
        var newRoleIds = newDatabaseXml.GetRoles().Select(r => r.GetId()?.Value).ToList();
        var rolesToCopy = existingDatabaseXml.GetRoles()
            .Where(r => ShouldCopyRole(r) && !newRoleIds.Contains(r.GetId()?.Value))
            .ToList();
        if (rolesToCopy.Count == 0)
        {
            // Returning before GetOrCreateRolesRoot means no empty roles element is added when
            // nothing is copied.
            return new string[0];
        }

        var rolesRoot = newDatabaseXml.GetOrCreateRolesRoot();
        foreach (var role in rolesToCopy)
        {
            // new XElement(role) makes a deep copy, so the existing XML keeps its role and the
            // copy gets the new parent.
            rolesRoot.Add(new XElement(role));
        }

        return rolesToCopy.Select(r => r.GetId()?.Value).ToList();
    }

    private static void MergeDatabasePermissions(XElement newDatabaseXml, XElement existingDatabaseXml, IEnumerable<string> roleIdsToCopy) =>
        CopyPermissions(existingDatabaseXml.GetDatabasePermissions(), roleIdsToCopy, newDatabaseXml.GetOrCreateDatabasePermissionsRoot);

    private static void MergeCubePermissions(XElement newDatabaseXml, XElement existingDatabaseXml, IEnumerable<string> roleIdsToCopy)
    {
        var newCube = newDatabaseXml.GetCube();
        var existingCube = existingDatabaseXml.GetCube();
        // When either side has no cube element, cube permissions are left as the new XML has them.
        if (newCube == null || existingCube == null)
        {
            return;
        }

        CopyPermissions(existingCube.GetCubePermissions(), roleIdsToCopy, newCube.GetOrCreateCubePermissionsRoot);
    }

    private static void MergeDimensionPermissions(XElement newDatabaseXml, XElement existingDatabaseXml, IEnumerable<string> roleIdsToCopy)
    {
        foreach (var newDimension in newDatabaseXml.GetDimensions())
        {
            // Dimensions are paired by ID. A dimension found only in the new XML keeps just its
            // own permissions, and the permissions of one found only in the existing XML are not
            // carried over.
            var existingDimension = existingDatabaseXml.GetDimension(newDimension.GetId().Value);
            if (existingDimension != null)
            {
                CopyPermissions(existingDimension.GetDimensionPermissions(), roleIdsToCopy, newDimension.GetOrCreateDimensionPermissionsRoot);
            }
        }
    }

    private static void CopyPermissions(IEnumerable<XElement> permissions, IEnumerable<string> roleIdsToCopy, System.Func<XElement> getOrCreateRoot)
    {
        // The list is filled first so that the permissions root is created only when at least one
        // permission will be added to it.
        var toCopy = permissions.Where(p => ShouldCopyPermission(p, roleIdsToCopy)).ToList();
        if (toCopy.Count == 0)
        {
            return;
        }

        var root = getOrCreateRoot();
        foreach (var permission in toCopy)
        {
            root.Add(new XElement(permission));
        }
    }
}
