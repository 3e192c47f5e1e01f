/*
 * Synchronises the security roles of a tabular model with a list of resolved modeller roles.
 * UpdateRoles drops annotated roles the modeller no longer names, then finds or creates each
 * modeller role and rewrites its permission level, table permissions and members, stamping what it
 * writes with an annotation from the annotator. CleanRoles removes annotated roles when roles are
 * managed elsewhere and, under Entra auth, prunes table and column permissions whose targets are
 * gone. InviteMissingMembers asks the directory access to invite users it cannot find. Connection
 * provider flags choose member types, member names and which users qualify, and a row-level
 * security switch chooses between DAX filters and true/false or metadata permissions.
 */
using Microsoft.AnalysisServices;
using Pelvazo.Collections;
using System.Collections.Generic;
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Core;
using ObmeDor.Core.Security;
using Serilog;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Security;
using Pelvazo.Text;

using ModelRoleMember = Microsoft.AnalysisServices.Tabular.ModelRoleMember;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters;

public class TabularRoleUpdater : ITabularRoleUpdater
{
    /// <summary>
    /// Passed to every CreatedByPelvazo filter and used to write the annotation on roles, members
    /// and table permissions.
    /// </summary>
    private ITabularAnnotator annotator;
    private ITabularServerConnectionProvider connectionProvider;
    private IMicrosoftGraphApiDirectoryAccess directoryAccess;

    public TabularRoleUpdater(
        ITabularAnnotator annotator,
        ITabularServerConnectionProvider connectionProvider,
        IMicrosoftGraphApiDirectoryAccess directoryAccess)
    {
        this.annotator = annotator;
        this.connectionProvider = connectionProvider;
        this.directoryAccess = directoryAccess;
    }

    /// <summary>
    /// Example: the server holds annotated roles A and B and a hand-made role M, and the modeller
    /// lists B and C; A is removed, M is untouched, B is updated and C is created.
    /// </summary>
    public void UpdateRoles(
        IReadOnlyList<ResolvedModelRole> modellerRoles,
        Model tabularModel,
        ILogger logger)
    {
        logger.Information("Updating Roles");
        // Only roles annotated as pelvazo-created are candidates for removal; roles added by hand on
        // the server are kept even when absent from the modeller.
        tabularModel.Roles.CreatedByPelvazo(r => r.Annotations, annotator)
            .Where(
                r =>
                    modellerRoles.None(
                        mr => mr.Name == r.Name))
            .ForEach(r => tabularModel.Roles.Remove(r));
        // Removal runs first, so FindOrCreate never returns a role that is about to be dropped;
        // lookup is by role name, with CreateRole as the factory.
        modellerRoles.ForEach(modelRole =>
            UpdateRole(tabularModel.Roles.FindOrCreate(modelRole.Name, CreateRole), modelRole, tabularModel));
    }

    public void CleanRoles(Model tabularModel, ILogger logger)
    {
        // Both steps are independent; roles surviving the first step can still have permissions
        // pruned by the second.
        if (RolesManagedExternally(tabularModel)) RemovePelvazoCreatedRoles(tabularModel, logger);
        if (connectionProvider.IsUsingEntraAuth())
        {
            foreach (ModelRole r in tabularModel.Roles)
            {
                // A permission is dropped when its table is missing or has no visible columns or
                // measures; ToArray takes a snapshot so the collection is not changed while it is
                // being enumerated.
                var tablePermissions = r.TablePermissions.Where(tp => !IsTablePresentAndAvailableForPermissions(tabularModel, tp.Table.Name))
                    .ToArray();
                logger.Debug("Removing table permissions {@TablePermissions} from role {RoleName}. Tables no longer exist.",
                    tablePermissions.Select(t => t.Name), r.Name);
                tablePermissions.ForEach(tp => r.TablePermissions.Remove(tp));
                // Runs over the permissions left after the removal above.
                foreach (TablePermission tablePermission in r.TablePermissions)
                {
                    var columnPermissions = tablePermission.ColumnPermissions.Where(c => c.Column.IsRemoved).ToArray();
                    logger.Debug(
                        "Removing column permissions {@ColumnPermissions} from {Table} from role {RoleName}. Columns no longer exist.",
                        columnPermissions.Select(c => c.Name), tablePermission.Name, r.Name);
                    columnPermissions.ForEach(cp => tablePermission.ColumnPermissions.Remove(cp));
                }
            }
        }
    }

    /// <summary>
    /// True only when the row-level security switch is off and either the database is in Power BI
    /// compatibility mode or Entra auth is not in use; a null Database makes the first comparison
    /// false, leaving the Entra check to decide.
    /// </summary>
    private bool RolesManagedExternally(Model tabularModel)
    {
        return ModellerCoreSwitch.TabularRowLevelSecurity.Enabled is false &&
               (tabularModel.Database?.CompatibilityMode == CompatibilityMode.PowerBI ||
                connectionProvider.IsUsingEntraAuth() is false);
    }

    private void RemovePelvazoCreatedRoles(Model tabularModel, ILogger logger)
    {
        tabularModel.Roles.CreatedByPelvazo(r => r.Annotations, annotator).ForEach(
            r =>
            {
                logger.Debug("Removing pelvazo-created role {RoleName}", r.Name);
                tabularModel.Roles.Remove(r);
            });
    }

    public void InviteMissingMembers(IReadOnlyList<ResolvedModelRole> modellerRoles, ILogger logger)
    {
        if (connectionProvider.IsOverridingAppAuthentication())
        {
            logger.Debug("Inviting missing members");
            // Members are merged across all roles and de-duplicated, so a user in two roles is
            // checked once, by RoleUser equality.
            modellerRoles.SelectMany(r => r.Members).Distinct().ForEach(modellerMember => InviteMissingMember(modellerMember, CancellationToken.None));
        }
        else
        {
            logger.Warning("Cannot invite members when not deploying to Azure analysis services");
        }
    }

    private void InviteMissingMember(RoleUser modellerMember, CancellationToken cancellationToken)
    {
        // The invitation is sent only when the presence check fails.
        if (!directoryAccess.IsUserPresent(modellerMember.UserName, cancellationToken)) directoryAccess.InviteUser(modellerMember.UserName);
    }

    private static ModelRole CreateRole(string name)
    {
        return new()
               {
                Name = name
            };
    }

    private void UpdateRole(ModelRole tabularRole, ResolvedModelRole modellerRole, Model tabularModel)
    {
        // The name already matches because the role was looked up by it; ModelPermission is forced
        // to Read on every sync.
        tabularRole.Name = modellerRole.Name;
        tabularRole.ModelPermission = ModelPermission.Read;
        UpdateTablePermissions(tabularRole, modellerRole, tabularModel);
        UpdateMembers(tabularRole, modellerRole);
        // The annotation value is the modeller role's Id.
        annotator.UpdatePelvazoCreatedAnnotation(tabularRole.Annotations, modellerRole.Id.ToString());
    }

    private void UpdateMembers(ModelRole tabularRole, ResolvedModelRole modellerRole)
    {
        // Only members carrying the pelvazo annotation are removed, so members added outside this tool
        // survive; the comparison uses the same name transform as creation, or every sync would
        // delete and recreate them.
        tabularRole.Members.CreatedByPelvazo(r => r.Annotations, annotator)
            .Where(
                m =>
                    modellerRole.Members.None(
                        mr => GetMemberNameForTabular(mr) == m.Name))
            .ForEach(m => tabularRole.Members.Remove(m));
        // Users failing IsUserValidForModel are skipped, but an annotated member already on the
        // role is kept as long as the modeller still lists the user.
        modellerRole.Members.Where(IsUserValidForModel)
            .ForEach(modellerMember => UpdateMember(
                tabularRole.Members.FindOrCreate(GetMemberNameForTabular(modellerMember), CreateMember),
                modellerMember));
    }

    /// <summary>
    /// On-premises a user needs a non-empty Sid; on Azure without the override the Sid must be
    /// empty; with the override the user must have accepted the directory invitation.
    /// </summary>
    private bool IsUserValidForModel(RoleUser user)
    {
        if (!connectionProvider.DeployingToAzure())
        {
            return user.Sid.IsNotEmpty();
        }

        if (!connectionProvider.IsOverridingAppAuthentication())
        {
            return user.Sid.IsNullOrEmpty();
        }

        return directoryAccess.HasUserAccepted(user.UserName, CancellationToken.None);
    }

    /// <summary>
    /// Precedence: the guest user name under the override, then Email on Azure when present,
    /// otherwise UserName.
    /// </summary>
    private string GetMemberNameForTabular(RoleUser member)
    {
        if (connectionProvider.IsOverridingAppAuthentication())
        {
            return directoryAccess.GetGuestUserName(member.UserName);
        }

        if (connectionProvider.DeployingToAzure() && member.Email.IsNotEmpty())
        {
            return member.Email;
        }

        return member.UserName;
    }

    private void UpdateMember(ModelRoleMember tabularMember, RoleUser modellerMember)
    {
        // Only the annotation is written; an empty Sid is kept as is, and UserName is used only
        // when Sid is null.
        annotator.UpdatePelvazoCreatedAnnotation(tabularMember.Annotations, modellerMember.Sid ?? modellerMember.UserName);
    }

    /// <summary>
    /// Off Azure a Windows member is made; on Azure an external member with the AzureAD identity
    /// provider.
    /// </summary>
    private ModelRoleMember CreateMember(string name)
    {
        if (!connectionProvider.DeployingToAzure())
            return new WindowsModelRoleMember
                   {
                       MemberName = name
                   };

        return new ExternalModelRoleMember
               {
                   MemberName = name, IdentityProvider = "AzureAD"
               };
    }

    private void UpdateTablePermissions(ModelRole tabularRole, ResolvedModelRole modellerRole, Model tabularModel)
    {
        if (ModellerCoreSwitch.TabularRowLevelSecurity.Enabled)
        {
            SetSpecificTablePermissions(tabularRole, modellerRole, tabularModel);
        }
        else
        {
            // With the switch off and every table allowed, no table permissions are needed, so the
            // role is cleared; one denied table sends it down the specific path.
            if (modellerRole.TablePermissions.All(p => p.AllowAccess)) AllowAllForRole(tabularRole);
            else SetSpecificTablePermissions(tabularRole, modellerRole, tabularModel);
        }
    }

    private static void AllowAllForRole(ModelRole tabularRole)
    {
        // This also removes table permissions added by hand, unlike the annotated-only removal in
        // SetSpecificTablePermissions.
        tabularRole.TablePermissions.Clear();
    }

    private void SetSpecificTablePermissions(
        ModelRole tabularRole,
        ResolvedModelRole modellerRole,
        Model tabularModel)
    {
        // Only annotated permissions whose table name is absent from the modeller are removed.
        tabularRole.TablePermissions.CreatedByPelvazo(t => t.Annotations, annotator)
            .Where(t => modellerRole.TablePermissions.None(tp => tp.TableName == t.Table.Name))
            .ForEach(t => tabularRole.TablePermissions.Remove(t));
        // FindOrCreate is keyed by the table name, so each modeller table maps to at most one
        // permission.
        modellerRole.TablePermissions.ForEach(modellerPermission => UpdateTablePermission(tabularRole.TablePermissions.FindOrCreate(modellerPermission.TableName, CreateTablePermission),
            tabularModel, modellerPermission));
    }

    private static TablePermission CreateTablePermission(string name)
    {
        return new()
               {
                Name = name
            };
    }

    private void UpdateTablePermission(
        TablePermission tabularTablePermission,
        Model tabularModel,
        PelvazoTablePermission modellerTablePermission)
    {
        if (IsTablePresentAndAvailableForPermissions(tabularModel, modellerTablePermission.TableName))
        {
            tabularTablePermission.Table = tabularModel.Tables[modellerTablePermission.TableName];
            annotator.UpdatePelvazoCreatedAnnotation(tabularTablePermission.Annotations, modellerTablePermission.TableName);
            // A DAX filter is used only when the switch is on and an expression is supplied;
            // otherwise access is expressed by the rules below.
            if (ModellerCoreSwitch.TabularRowLevelSecurity.Enabled && modellerTablePermission.DaxFilterExpression is not null)
            {
                tabularTablePermission.FilterExpression = modellerTablePermission.DaxFilterExpression;
            }
            else if (tabularModel.Database.CompatibilityLevel < 1400)
            {
                // OLS not supported - must have RLS
                tabularTablePermission.FilterExpression = modellerTablePermission.AllowAccess ? "TRUE" : "FALSE";
            }
            else
            {
                // OLS supported - use it to show/hide tables
                tabularTablePermission.FilterExpression = string.Empty;
                // Example: AllowAccess false at level 1400 gives an empty filter and
                // MetadataPermission.None, hiding the table.
                tabularTablePermission.MetadataPermission = modellerTablePermission.AllowAccess ? MetadataPermission.Read : MetadataPermission.None;
            }
        }
        else
        {
            // Remove tables inaccessible for permissions
            tabularTablePermission.Role.TablePermissions.Remove(tabularTablePermission);
        }
    }

    private static bool IsTablePresentAndAvailableForPermissions(Model tabularModel, string tableName)
    {
        // A missing table yields none, so Or(false) makes the result false; a present table
        // depends on it having visible columns or measures.
        return tabularModel.Tables.FindOrNone(tableName).Select(t => t.TableHasVisibleColumnsOrMeasures()).Or(false);
    }
}
