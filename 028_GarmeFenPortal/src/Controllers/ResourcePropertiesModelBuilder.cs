/*
 * Turns a Resource into the view model for its properties page. Build is the only public entry
 * point: it returns null for a null resource and otherwise fills each view-model argument from a
 * small helper or an injected service. Paths, URLs, tags, type names and permissions come from
 * those services. The viewer URL and the manage-resources flag depend on the current user, so one
 * resource can yield different models for different users. The builder keeps no state between
 * calls beyond the injected services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Models;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers;

public class ResourcePropertiesModelBuilder : IResourcePropertiesModelBuilder
{
   private readonly IOrganizationResourcePathFactory _organizationResourcePathFactory;
   private readonly IResourceTypeInfoManager _resourceTypeInfoManager;
   private readonly IResourceUrlResolver _resourceUrlResolver;
   private readonly IUserProvider _currentUser;
   private readonly ITagsInfoProvider _tagsInfoProvider;
   private readonly ISecurityService _securityService;
   private readonly IConsumerViewCompatibility _consumerViewCompatibility;
   private readonly IResourcePathFactory _resourcePathFactory;
   private readonly IResourceAncestryService _ancestryService;

   /// <summary>
   /// Only stores the injected services; no member here checks them for null.
   /// </summary>
   public ResourcePropertiesModelBuilder(
      [NotNull] IOrganizationResourcePathFactory organizationResourcePathFactory,
      [NotNull] IResourceTypeInfoManager resourceTypeInfoManager,
      [NotNull] IResourceUrlResolver resourceUrlResolver,
      [NotNull] IUserProvider currentUser,
      [NotNull] ITagsInfoProvider tagsInfoProvider,
      [NotNull] ISecurityService securityService,
      [NotNull] IConsumerViewCompatibility consumerViewCompatibility,
      [NotNull] IResourcePathFactory resourcePathFactory,
      IResourceAncestryService ancestryService)
   {
      _organizationResourcePathFactory = organizationResourcePathFactory;
      _resourceTypeInfoManager = resourceTypeInfoManager;
      _resourceUrlResolver = resourceUrlResolver;
      _currentUser = currentUser;
      _tagsInfoProvider = tagsInfoProvider;
      _securityService = securityService;
      _consumerViewCompatibility = consumerViewCompatibility;
      _resourcePathFactory = resourcePathFactory;
      _ancestryService = ancestryService;
   }

   /// <summary>
   /// Apart from the null check, this assumes Properties, Name and Description are present, while
   /// CopilotDescription may be absent and then yields null.
   /// </summary>
   public ResourcePropertiesViewModel Build(Resource resource)
   {
      if (resource == null)
         return null;

      var pathViewModel = CreateResourcePathViewModel(resource);

      return new ResourcePropertiesViewModel(
         resource.Properties.IsRoot,
         resource.Properties.Name.Value,
         resource.Properties.Description.Value,
         resource.Properties.ResourceType,
         ResourceType(resource.Properties),
         resource.Notes,
         CreatedTime(resource.Properties),
         CreatedBy(resource.Properties),
         LastModified(resource.Properties),
         ModifiedBy(resource.Properties),
         pathViewModel,
         _ancestryService.LocalizedResourcePath(resource.Properties),
         PortalUrl(resource.Properties),
         ViewerUrl(resource.Properties),
         SolutionInfo(resource.Properties),
         OwnTags(resource.Properties),
         InheritedTags(resource.Properties),
         resource.Properties.IsTagRoot,
         Ancestry(resource.Properties),
         _securityService.CanManageResources(resource.Properties, _currentUser.User),
         _securityService.CanManageSecurity(resource),
         resource.IsReadOnly,
         UserModified(resource.Properties),
         
         resource.Properties.CopilotEnabled,
         resource.Properties.CopilotDescription?.Value);
   }

   /// <summary>
   /// System resources get only their plain escaped path, with null as the organization path. All
   /// other resources are resolved by Id through the organization path factory, which supplies both
   /// paths.
   /// </summary>
   private ResourcePathViewModel CreateResourcePathViewModel(Resource resource)
   {
      if (resource.Properties.SystemResource)
      {
         return new ResourcePathViewModel(_resourcePathFactory.Create(resource.Properties).EscapedPath, null);
      }
      
      var organizationResourcePath = _organizationResourcePathFactory.Build(resource.Properties.Id);
      return new ResourcePathViewModel(organizationResourcePath.ResourcePath.EscapedPath, organizationResourcePath.EscapedPath);

   }

   /// <summary>
   /// With no solution name the result is null. When Licensed equals false the bare name is
   /// returned, for example "Sales" gives "Sales". Any other Licensed value appends the licensed
   /// message to the name.
   /// </summary>
   private static string SolutionInfo(ResourceProperties resourceProperties) =>
      resourceProperties.SolutionName == null
         ? null
         : resourceProperties.Licensed == false
            ? resourceProperties.SolutionName
            : resourceProperties.SolutionName + UserControlText.Message_SolutionLicensed;

   /// <summary>
   /// The &amp;&amp; short-circuits, so CanDistribute is only asked when the consumer view supports
   /// the resource. If either test fails the URL is null.
   /// </summary>
   private string ViewerUrl(ResourceProperties resourceProperties) =>
      _consumerViewCompatibility.IsSupported(resourceProperties) && _securityService.CanDistribute(resourceProperties, _currentUser.User) ? _resourceUrlResolver.ConsumerPage(resourceProperties.Id) : null;

   private string PortalUrl(ResourceProperties resourceProperties) => _resourceUrlResolver.Portal(resourceProperties.Id);

   /// <summary>
   /// A null ModifiedBy falls through ?. to the localized system label instead of an empty name.
   /// </summary>
   private static string ModifiedBy(ResourceProperties resourceProperties) => ((SecurityPrincipal)resourceProperties.ModifiedBy)?.Name ?? UserControlText.Label_System;

   private static DateTime LastModified(ResourceProperties resourceProperties) => resourceProperties.Modified;

   /// <summary>
   /// Same fallback as ModifiedBy, applied to the creator.
   /// </summary>
   private static string CreatedBy(ResourceProperties resourceProperties) => ((SecurityPrincipal)resourceProperties.CreatedBy)?.Name ?? UserControlText.Label_System;

   private static DateTime CreatedTime(ResourceProperties resourceProperties) => resourceProperties.Created;

   private string ResourceType(ResourceProperties resourceProperties) => _resourceTypeInfoManager.GetTypeInfo(resourceProperties.ResourceType).LocalizedName;

   /// <summary>
   /// Tags set on the resource itself get a null source, while inherited tags below carry the
   /// folder path they come from.
   /// </summary>
   private static IEnumerable<TagModel> OwnTags(ResourceProperties resourceProperties) => resourceProperties.TagList.Select(t => new TagModel(t, null));

   /// <summary>
   /// Inherited tags are sorted by name, whereas own tags keep the order of TagList.
   /// </summary>
   private IEnumerable<TagModel> InheritedTags(ResourceProperties resourceProperties) => _tagsInfoProvider.InheritedTags(resourceProperties)
                                                                                                         .Select(t => new TagModel(t.Tag, t.Source.FolderPathWithName))
                                                                                                         .OrderBy(t => t.Name);

   /// <summary>
   /// Builds the breadcrumb entries. AncestryProperties is reversed and the resource itself is
   /// appended, so the resource is always the last entry. For ancestry [B, A] the result is A, B,
   /// resource. The personal-folders folder is filtered out. The entry whose Id matches the tag
   /// root is flagged, and Guid.Empty is used for that comparison when no tag root exists.
   /// </summary>
   private IEnumerable<AncestorModel> Ancestry(ResourceProperties resourceProperties)
   {
      var personalFoldersId = resourceProperties.Policy.Value.Safe(p => p.Organization.Value).Safe(o => o.PersonalFoldersFolder.Id);
      var tagRootId = _tagsInfoProvider.TagRoot(resourceProperties)?.Id ?? Guid.Empty;
      var properties = resourceProperties.AncestryProperties.Reverse<ResourceProperties>().Append(resourceProperties);
      return from p in properties
             where p.Id != personalFoldersId
             select new AncestorModel(p.Id,
                p.FolderPathWithName,
                p.Id == tagRootId);
   }

   /// <summary>
   /// While the switch is off this returns null rather than false, so the model carries no
   /// user-modified value at all.
   /// </summary>
   private static bool? UserModified(ResourceProperties resourceProperties) => PortalSwitch.ShowUserModifiedInResourceProperties.Enabled ? resourceProperties.UserModified : null;
}
