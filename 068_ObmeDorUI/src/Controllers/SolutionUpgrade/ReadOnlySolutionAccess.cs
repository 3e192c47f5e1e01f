/*
 * Decides whether resources inside an auto-deployed solution may be edited, and switches the
 * read-only flag across a whole solution folder. A resource's solution is found by going from the
 * resource to its closest model, then from that model up to the root folder among its ancestors.
 * The model's solution metadata id is checked against the auto-deployable table. The read-only
 * flag is stored on each resource's properties, and the root folder's flag also counts for every
 * resource beneath it. Resources exempted from flagging are matched by the same type rules that
 * later allow them to be modified.
 */
using System.Linq;
using Serilog;
using Pelvazo.Collections;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing;
using GarmeFen.Core.Security;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using GarmeFen.Core;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class ReadOnlySolutionAccess : IReadOnlySolutionAccess, ISolutionContentAccess
{
    const string DataPipelineResource = "PipelineResource";
    private readonly IInsecureResourceService             _insecureResourceService;
    private readonly ISystemResourceRepository            _resourceRepository;
    private readonly ISolutionModificationPermissionChecker _permissions;
    private readonly IAutoDeployableSolutionProvider      _autoDeployableSolutionProvider;
    private readonly IClosestModelResourceProvider        _closestModelResourceProvider;
    private readonly IUserProvider                        _userProvider;

    private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
    private ILogger                                       _logger;

    public ReadOnlySolutionAccess
    (   IInsecureResourceService             insecureResourceService
    ,   ISystemResourceRepository            resourceRepository
    ,   ISolutionModificationPermissionChecker permissions
    ,   IAutoDeployableSolutionProvider      autoDeployableSolutionProvider
    ,   IClosestModelResourceProvider        closestModelResourceProvider
    ,   IUserProvider                        userProvider
    ,   ILicensedFeaturesProvider            licensedFeaturesProvider
    ,   ILogger                              logger
    )
    {
        _insecureResourceService        = insecureResourceService;
        _resourceRepository             = resourceRepository;
        _permissions                    = permissions;
        _autoDeployableSolutionProvider = autoDeployableSolutionProvider;
        _closestModelResourceProvider   = closestModelResourceProvider;
        _userProvider                   = userProvider;
        _licensedFeaturesProvider       = licensedFeaturesProvider;
        _logger                         = logger;
    }

    /// <summary>
    /// The permission check runs first and throws before any resource is touched. The root is
    /// included through Append. Resources that are exempt by type, or that may be added to a
    /// read-only solution, keep their current flag in both directions.
    /// </summary>
    public void ApplyReadOnlyToSolution(Folder root, bool readOnly)
    {
        _permissions.EnsureUserCanEnableSolutionEditing(root.Organization, _userProvider.User);
        var log = _logger
                  .ForContext("Root", root.Properties.FolderPathWithName)
                  .ForContext("readOnly", readOnly);

        log.Information("Applying access level change to resources");
        
        _insecureResourceService
            .SearchDescendantResources(root.Id)
            .Append(root)
            .Where(r =>
                       !CanBeAddedToReadOnlySolution(r.Properties) && !CanBeModifiedInReadOnlySolution(root, r.Properties))
            .ForEach(r =>
                    {
                        // Resources already in the requested state are skipped, so only real
                        // changes are saved.
                        if (readOnly == r.Properties.IsReadOnly)
                        {
                            return;
                        }
                        r.Properties.IsReadOnly = readOnly;
                        // Each resource is saved on its own. If a save fails part way, resources
                        // saved before it keep their new flag.
                        _resourceRepository.SystemSave(r);
                    });
        
        log.Information("Finished applying access level change to resources");
    }
    
    /// <summary>
    /// When the model has no solution root folder among its ancestors, nothing changes and no
    /// permission check runs.
    /// </summary>
    public void ApplyReadOnlyToSolution(ModelResource modelResource, bool readOnly)
    {
        SolutionRoot(modelResource)
            .Do(s => ApplyReadOnlyToSolution(s, readOnly));
    }

    /// <summary>
    /// A policy is required because its organisation is used for the permission check. Editing must
    /// also be disabled on the resource or its solution root.
    /// </summary>
    public bool SolutionEditingCanBeEnabled(ResourceProperties modelProperties, User user)
    {
        return modelProperties.Policy is not null && SolutionEditingIsDisabled(modelProperties) &&
               UserCanEnableSolutionEditing(modelProperties.Policy.Value.Organization.Value, user);
    }

    public bool EditingBlockedBySolution(ResourceProperties resourceProperties, SecurityPrincipal user)
    {
        // Support and system users are never blocked, and a resource without a policy is never
        // blocked.
        if(User.IsSupportOrSystemUser(user))
        {
            return false;
        }

        if (resourceProperties.Policy is null)
        {
            return false;
        }
        
        // Example: a Blob directly under the root of a read-only solution counts as part of the
        // solution but is exempt by type, so it is not blocked. A Blob one folder deeper is
        // blocked unless the user has the modify permission and editing is enabled.
        return IsPartOfAutoDeployableSolution(resourceProperties) && 
               !CanModifySolutionResource(resourceProperties, user);
    }

    private bool CanModifySolutionResource(ResourceProperties resourceProperties,
                                                                     SecurityPrincipal user)
    {
        // Type exemptions are checked first. Otherwise the user needs the modify permission, and
        // neither the resource nor its solution root may be read-only.
        return CanBeModifiedInReadOnlySolution(resourceProperties) ||
               (UserCanModifyWhenSolutionEditingIsEnabled(resourceProperties.Policy.Value.Organization.Value, user) &&
               SolutionEditingIsEnabled(resourceProperties));
    }

    private bool UserCanModifyWhenSolutionEditingIsEnabled(Organization organizationValue, SecurityPrincipal user)
    {
        return _permissions.CanModifyWhenSolutionEditingIsEnabled(organizationValue, user);
    }

    private bool CanBeModifiedInReadOnlySolution(ResourceProperties r)
    {
        if (CanBeAddedToReadOnlySolution(r))
        {
            return true;
        }

        // A resource whose id the resource service cannot find is refused here, unless its type or
        // parent already qualified it above.
        if (IsExistingResource(r) == false)
        {
            return false;
        }
        
        // When there is no closest model or no solution root, the result is false.
        return ClosestModel(r).SelectMaybe(model => SolutionRoot(model))
                              .Select(root => CanBeModifiedInReadOnlySolution(root, r)).Or(false);
    }

    private bool IsExistingResource(ResourceProperties resourceProperties)
    {
        return _insecureResourceService.ResourceExists(resourceProperties.Id);
    }

    public bool ModelRestrictedToSimpleModelView(ResourceProperties resourceProperties, User user)
    {
        // The force switch is checked first, so it restricts support users as well. After that, a
        // Lite Solutions licence restricts every other user, whatever the resource.
        if (ModellerSwitch.ForceSimpleModelView.Enabled)
        {
            return true;
        }

        if (GarmeFen.Core.Security.User.IsSupportUser(user))
        {
            return false;
        }
        
        return IsLiteSolution ||
            (resourceProperties.Policy is not null && IsPartOfAutoDeployableSolution(resourceProperties) && !UserCanEnableSolutionEditing(resourceProperties.Policy.Value.Organization.Value, user));
    }

    private bool UserCanEnableSolutionEditing(IOrganization organization, SecurityPrincipal user)
    {
        return _permissions.CanEnableSolutionEditing(organization, user);
    }

    private bool SolutionEditingIsEnabled(ResourceProperties resourceProperties)
    {
        return !SolutionEditingIsDisabled(resourceProperties);
    }

    /// <summary>
    /// True when the resource itself is read-only or its solution root folder is. False when no
    /// model or root is found.
    /// </summary>
    public bool SolutionEditingIsDisabled(ResourceProperties resourceProperties)
    {
        return resourceProperties.IsReadOnly ||
            ClosestModel(resourceProperties)
                .SelectMaybe(model => SolutionRoot(model))
                .Select(root => root.IsReadOnly)
                .Or(false);
    }

    private bool CanBeAddedToReadOnlySolution(ResourceProperties r)
    {
        // Role resources qualify only while the switch is on. Otherwise the parent must be a data
        // source; the `?.` makes a parent without properties give false.
        if (r.ResourceType == "ModelRoleResource" && ModellerSwitch.NewSimpleModelViewRoles.Enabled)
        {
            return true;
        }
        
        return _insecureResourceService
                    .GetResourceProperties(r.Parent.Id)?.ResourceType =="DataSourceResource";
    }
    
    private bool CanBeModifiedInReadOnlySolution(Resource root, ResourceProperties r)
    {
        // Blobs are exempt only as direct children of the solution root. Pipeline resources are
        // exempt only when IsDatePipeline holds.
        return r.ResourceType switch
        {
            "ModelResource" => true,
            "DataSourceResource" => true,
            "Blob" => r.Parent.Id == root.Id,
            "ModelRoleResource" => ModellerSwitch.NewSimpleModelViewRoles.Enabled,
            DataPipelineResource => IsDatePipeline(r),
            _ => false
        };
    }

    private bool IsPartOfAutoDeployableSolution(ResourceProperties resourceProperties)
    {
        // System resources never count. Any read-only resource counts, which keeps resources
        // flagged by ApplyReadOnlyToSolution restricted even without solution metadata.
        if (resourceProperties.SystemResource)
        {
            return false;
        }

        if (resourceProperties.IsReadOnly)
        {
            return true;
        }
        return ClosestModel(resourceProperties).SelectMaybe(model => SolutionId(model))
                                               .Select(_autoDeployableSolutionProvider.IsAutoDeployableSolution)
                                               .Or(false);
    }

    private Maybe<ModelResource> ClosestModel(ResourceProperties resourceProperties)
    {
        return _closestModelResourceProvider.Get(resourceProperties);
    }

    /// <summary>
    /// Returns none when the model carries no solution metadata.
    /// </summary>
    private static Maybe<string> SolutionId(ModelResource model)
    {
        var solutionMetadata = model.Properties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>().SolutionMetadata;
        return solutionMetadata.Select(m=>m.Id);
    }

    private Maybe<Folder> SolutionRoot(ModelResource modelResource)
    {
        return modelResource.FindResourceInAncestors<Folder>(_insecureResourceService);
    }

    private static bool IsDatePipeline(ResourceProperties r)
    {
        // The `is` pattern gives false for a null LoaderInfo and for any other loader type.
        return r.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().LoaderInfo is FromDateSettingsLoaderInfo;
    }

    /// <summary>
    /// The feature licence is queried on every access and is not cached.
    /// </summary>
    private bool IsLiteSolution => _licensedFeaturesProvider.IsLicensed("Feature.LiteSolutions");
}
