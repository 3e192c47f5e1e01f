/*
 * Adds users as model owners on model resources under three rules: an invitation placeholder owner
 * is replaced by the user who accepted it, the user becomes first owner of unowned models when the
 * org's non-invited admins reduce to that user, and users holding a built-in partner role are
 * added. AddPartners applies only the partner rule to one model in memory and does not save it.
 * Handle runs all three rules for every model of every organization when in the cloud, saving each
 * model that changed. The DisableDefaultModelOwners switch turns off the first-owner and partner
 * rules but not invitation replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    [SingleInstance(As = new []{typeof(IDefaultModelOwnerPopulator), typeof(IUserAcceptedInvitationHandler)})]
    public class DefaultModelOwnerPopulator : IDefaultModelOwnerPopulator, IUserAcceptedInvitationHandler
    {
        private readonly ILogger _logger;
        private readonly IPolicyHelper _policyHelper;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly ISystemResourceRepository _resourceRepository;
        private readonly IIsInCloudSetting _isInCloud;
        private readonly IPersistenceManager _persistenceManager;

        public DefaultModelOwnerPopulator(ILogger injectedLogger, IPolicyHelper policyHelper, IInsecureResourceService insecureResourceService, ISystemResourceRepository resourceRepository, IIsInCloudSetting isInCloud, IPersistenceManager persistenceManager)
        {
            _logger = injectedLogger;
            _policyHelper = policyHelper;
            _insecureResourceService = insecureResourceService;
            _resourceRepository = resourceRepository;
            _isInCloud = isInCloud;
            _persistenceManager = persistenceManager;
        }

        // Returns true when at least one user was added; the model is changed in memory only and
        // nothing is saved here.
        public bool AddPartners(ModelResource modelResource)
        {
            if (ModellerSwitch.DisableDefaultModelOwners.Enabled)
            {
                return false;
            }

            // Uses the model's own organization when set; with a null Organization the users of
            // every organization are considered.
            var organizations = modelResource.Organization?.ToEnumerable() ?? _persistenceManager.AllOrganizations;
            // ToList runs the selection for every user before Any is asked; without it Any would
            // stop at the first added partner and later users would never be checked or added.
            return organizations.SelectMany(o => o.AllUsers)
                .Select(u => AddPartnerIfNotOwner(u, modelResource, CreateLoggerContext(modelResource.Properties, u)))
                .Where(wasAdded => wasAdded).ToList().Any();
        }

        // Outside the cloud nothing is done; the returned task is always already complete because
        // all work runs synchronously.
        public Task Handle(User user, Guid invitationId)
        {
            if (!_isInCloud.Value)
            {
                return Task.CompletedTask;
            }
            
            foreach (var organization in _persistenceManager.AllOrganizations)
            {
                PopulateOrgModelOwnersSafe(user, invitationId, organization);
            }

            return Task.CompletedTask;
        }

        private void PopulateOrgModelOwnersSafe(User user, Guid invitationId, Organization organization)
        {
            // A failure for one organization is logged and swallowed unless AlwaysThrow is true
            // for the exception, so the remaining organizations are still handled.
            try
            {
                // Materialised once so the admin list is not re-enumerated for each model in the
                // loop below.
                var orgAdmins = _policyHelper.OrgAdmins(organization).ToList();
                var modelProperties = _insecureResourceService.SearchAllResourceProperties(organization.TypedId, new ResourceTypeFilter([typeof(ModelResource)]));
                foreach (var properties in modelProperties)
                {
                    PopulateModelOwnerSafe(user, invitationId, properties, orgAdmins);
                }
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Failed to populate default model owner with user {User}", user.FullName);

                if (e.AlwaysThrow())
                {
                    throw;
                }
            }
        }

        private void PopulateModelOwnerSafe(User user, Guid invitationId, ResourceProperties properties,
            IEnumerable<SecurityPrincipal> orgAdmins)
        {
            var logger = CreateLoggerContext(properties, user);
            try
            {
                var modelResource = _insecureResourceService.GetForWrite<ModelResource>(properties.Id);
                // Invitation replacement runs first and regardless of the switch; the order
                // matters because once the user is an owner the first-owner rule sees a non-empty
                // owner list and the partner rule sees Contains(user), so the user is added at
                // most once.
                var hasReplacedInviteWithFirstOwner = ReplaceInvitedOwner(user, invitationId, modelResource, logger);
                var hasAddedFirstOwner = !ModellerSwitch.DisableDefaultModelOwners.Enabled && AddFirstOwnerIfFirstAdmin(user, modelResource, orgAdmins, logger);
                var hasAddedPartner = !ModellerSwitch.DisableDefaultModelOwners.Enabled && AddPartnerIfNotOwner(user, modelResource, logger);

                // Saves only when one of the three steps changed the owners, so untouched models
                // are not written.
                if (hasReplacedInviteWithFirstOwner || hasAddedFirstOwner || hasAddedPartner)
                {
                    _resourceRepository.SystemSave(modelResource);
                }
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Failed to populate default model owner with user {User}", user.FullName);

                if (e.AlwaysThrow())
                {
                    throw;
                }
            }
        }

        // Attaches User and ModelPath properties to every message logged through the returned
        // logger.
        private ILogger CreateLoggerContext(ResourceProperties properties, SecurityPrincipal user)
        {
            return _logger
                .ForContext("User", user.FullName)
                .ForContext("ModelPath", properties.LocalizedFolderPathWithName);
        }

        // Users already in ModelOwners are skipped; otherwise the user is added if any of their
        // global or organization roles is a built-in partner role.
        private bool AddPartnerIfNotOwner(User user, ModelResource modelResource, ILogger logger)
        {
            if (!modelResource.ModelOwners.Contains(user))
            {
                var isPartner = _policyHelper.GlobalAndAllOrgRoles(user).Any(r => r.IsBuiltInPartnerRole);
                if (isPartner)
                {
                    logger.Debug("Adding model owner for model");
                    modelResource.AddModelOwner(user);
                    return true;
                }
            }

            return false;
        }

        private static bool ReplaceInvitedOwner(User user,
            Guid invitationId,
            ModelResource modelResource, ILogger logger)
        {
            // An invited owner is a placeholder whose Id is an InvitedUserId carrying the
            // invitation Guid; only the first such match is removed and replaced.
            var invitedOwner = modelResource.ModelOwners.FirstOrDefault(u => u.Id is InvitedUserId iu && iu.Id == invitationId);
            if (invitedOwner is not null)
            {
                logger.Debug("Found invited model owner, replacing with real user");
                modelResource.RemoveModelOwner(invitedOwner.UserId);
                modelResource.AddModelOwner(user);
                return true;
            }

            return false;
        }

        private static bool AddFirstOwnerIfFirstAdmin(User user,
            ModelResource modelResource,
            IEnumerable<SecurityPrincipal> orgAdmins,
            ILogger logger)
        {
            // Applies only to models that have no owners at all.
            if (modelResource.ModelOwners.None() && IsFirstAdminAcceptedInvitation(user, orgAdmins))
            {
                logger.Debug("Adding model owner for model");
                modelResource.AddModelOwner(user);
                return true;
            }

            return false;
        }

        private static bool IsFirstAdminAcceptedInvitation(User user, IEnumerable<SecurityPrincipal> orgAdmins)
        {
            // Invited placeholders are filtered out so only admins with real accounts count; the
            // user qualifies when the remaining admins reduce through SingleOrDefaultIfMore to
            // this user.
            return orgAdmins.Where(principal => principal.Id is not InvitedUserId)
                .SingleOrDefaultIfMore() == user;
        }
    }
}
