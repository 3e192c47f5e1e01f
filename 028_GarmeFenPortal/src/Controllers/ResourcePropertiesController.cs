/*
 * Exposes one resource's properties to the client and lets it save edits. It also returns related
 * resource trees, the users with access, and the tag operations. The resource and every helper are
 * injected, so all actions in a request work on the same resource instance. Saving validates the
 * name first and then writes the name, description, notes, tags and tag-root flag. It writes the
 * Copilot fields only for an Analysis resource when Copilot is available. The class carries an
 * organization-wide lock, and the write actions are marked with an entire-resource lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources.CellSets;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
    [ViewStateController, TypeScriptService, Lock(LockType.EntireOrganization)]
    public class ResourcePropertiesController : Controller
    {
        readonly Resource resource;
        readonly IResourcePropertiesModelBuilder resourcePropertiesModelBuilder;
        readonly IResourceNameValidator resourceNameValidator;
        readonly IResourceSecurityPrincipalProvider resourceSecurityPrincipalProvider;
        readonly ITagsModifier tagsModifier;
        readonly ITagsInfoProvider tagsInfoProvider;
        readonly IResourceTreeBuilder resourceTreeBuilder;
        readonly ISecurityService security;
        readonly IUserProvider user;
        readonly ICopilotAccessLevels copilotAccess;

        public ResourcePropertiesController(
            Resource resource,
            IResourcePropertiesModelBuilder resourcePropertiesModelBuilder,
            IResourceNameValidator resourceNameValidator,
            IResourceSecurityPrincipalProvider resourceSecurityPrincipalProvider,
            ITagsModifier tagsModifier,
            ITagsInfoProvider tagsInfoProvider,
            IResourceTreeBuilder resourceTreeBuilder,
            ISecurityService security,
            IUserProvider user,
            ICopilotAccessLevels copilotAccess)
        {
            this.resource = resource;
            this.resourcePropertiesModelBuilder = resourcePropertiesModelBuilder;
            this.resourceNameValidator = resourceNameValidator;
            this.resourceSecurityPrincipalProvider = resourceSecurityPrincipalProvider;
            this.tagsModifier = tagsModifier;
            this.tagsInfoProvider = tagsInfoProvider;
            this.resourceTreeBuilder = resourceTreeBuilder;
            this.security = security;
            this.user = user;
            this.copilotAccess = copilotAccess;
        }

        public JsonNetResult<ResourcePropertiesViewModel> BasicProperties() => JsonNetResult.Create(resourcePropertiesModelBuilder.Build(resource));

        [Lock(LockType.EntireResource)]
        public void UpdateResource(ResourcePropertiesModifications properties)
        {
            // A name that fails validation turns the whole update into a silent no-op: nothing is
            // written, and because the action returns void, the caller gets no error.
            if (ValidateName(properties.Name) != NameValidateStatus.Success) { return; }

            // A null name or description is stored as an empty string through the default-culture
            // setter.
            resource.Name.SetDefaultCultureValue(properties.Name ?? string.Empty);
            resource.Description.SetDefaultCultureValue(properties.Description ?? string.Empty);
            // Notes has no null fallback and is copied exactly as sent.
            resource.Notes = properties.Notes;
            // Only tag names are kept. When Safe yields null for missing Tags, the ?? fallback
            // stores an empty sequence, so a request without tags leaves the resource with none.
            resource.Properties.TagList = properties.Tags.Safe(tags => tags.Select(t => t.Name)) ?? Enumerable.Empty<string>();
            resource.Properties.IsTagRoot = properties.IsTagRoot;
            // Copilot values in the request are ignored unless this guard holds, which leaves the
            // stored Copilot settings as they were.
            if (CanConfigureCopilot)
            {
                resource.Properties.CopilotEnabled = properties.CopilotEnabled;
                resource.Properties.CopilotDescription.SetDefaultCultureValue(properties.CopilotDescription ?? string.Empty);
            }
        }

        /// <summary>
        /// Holds only when the current user can use Copilot and the resource is an Analysis; both
        /// conditions are needed.
        /// </summary>
        bool CanConfigureCopilot => copilotAccess.CanUseCopilot && resource is Analysis;

        /// <summary>
        /// The validator sees the resource and its parent as well as the proposed name.
        /// </summary>
        NameValidateStatus ValidateName(string name) => resourceNameValidator.Validate(resource, resource.Parent, name);

        public JsonNetResult<IReadOnlyCollection<ResourceTreeNode>> SupportingResources(Guid resourceId) => JsonNetResult.Create(resourceTreeBuilder.SupportingResources(resourceId));

        /// <summary>
        /// ToList materializes the tree nodes so the result can be exposed as an IReadOnlyList.
        /// </summary>
        public JsonNetResult<IReadOnlyList<ResourceTreeNode>> SupportedResources(Guid resourceId) => JsonNetResult.Create(resourceTreeBuilder.SupportedResources(resourceId).ToList() as IReadOnlyList<ResourceTreeNode>);

        public JsonNetResult<IReadOnlyList<string>> UsersWithAccess()
        {
            // The user names are gathered only after this security check returns for the current
            // user.
            security.EnsureCanManageSecurity(resource, user.User);
            // The list holds the full names of users with access, sorted with the default string
            // comparer, which follows the current culture. Duplicate names are kept.
            return JsonNetResult.Create(resourceSecurityPrincipalProvider.GetAllUsersWithAccess(resource.Properties).Select(u => u.FullName).OrderBy(s => s).ToList() as IReadOnlyList<string>);
        }

        public JsonNetResult<IReadOnlyList<string>> AvailableTags() => JsonNetResult.Create(tagsInfoProvider.AvailableTags(resource.Properties).OrderBy(t => t).ToList() as IReadOnlyList<string>);

        /// <summary>
        /// The Guid gives the root that the rename applies under, and the work is delegated to the
        /// tags modifier.
        /// </summary>
        [Lock(LockType.EntireResource)]
        public void RenameTag(string oldTagName, string newTagName, Guid renameRoot) => tagsModifier.RenameTag(oldTagName, newTagName, renameRoot);

        [Lock(LockType.EntireResource)]
        public void DeleteTag(string tag, Guid deletionRoot) => tagsModifier.DeleteTag(tag, deletionRoot);

    }

    /// <summary>
    /// Bound from the client's update request. Its string fields may arrive null, and
    /// UpdateResource turns these into empty strings, except for Notes.
    /// </summary>
    [UsedInTypeScript]
    public class ResourcePropertiesModifications
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public IEnumerable<TagModel> Tags { get; set; }
        public bool IsTagRoot { get; set; }
        public bool CopilotEnabled { get; set; }
        [CanBeNull]
        public string CopilotDescription { get; set; }
    }
}
