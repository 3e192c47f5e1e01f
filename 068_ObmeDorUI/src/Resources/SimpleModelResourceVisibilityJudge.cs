/*
 * Hides resources that sit under a model restricted to the simple model view for the current user.
 * IsVisible allows any resource type a model cannot be a parent of. For the remaining types, it
 * finds a model among the resource's ancestors and hides the resource only when that model is
 * restricted. ShouldHideDescendants flags restricted models themselves, so their children can be
 * hidden.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Resources;
using ObmeDor.UI.Controllers.SolutionUpgrade;

namespace ObmeDor.UI.Resources
{
    public class SimpleModelResourceVisibilityJudge : IResourceVisibilityJudge
    {
        private readonly IResourceTypeInfoManager resourceTypeInfoManager;
        private readonly IResourceAncestryService resourceAncestryService;
        private readonly IReadOnlySolutionAccess solutionAccess;
        private readonly IUserProvider user;

        public SimpleModelResourceVisibilityJudge(IResourceTypeInfoManager resourceTypeInfoManager,
                                                  IResourceAncestryService resourceAncestryService,
                                                  IReadOnlySolutionAccess solutionAccess,
                                                  IUserProvider user)
        {
            this.resourceTypeInfoManager = resourceTypeInfoManager;
            this.resourceAncestryService = resourceAncestryService;
            this.solutionAccess = solutionAccess;
            this.user = user;
        }

        private static string ModelResourceTypeName => nameof(ModelResource);

        public bool IsVisible(ResourceProperties resourceProperties)
        {
            // Resource types that a model can never contain are visible without any ancestry
            // lookup.
            bool modelCanBeParent = resourceTypeInfoManager.GetTypeInfo(typeof(ModelResource)).CanBeParentOf(resourceTypeInfoManager.GetType(resourceProperties.ResourceType));
            if (!modelCanBeParent)
            {
                return true;
            }

            // Takes the first ancestor whose type name is the model type, in the order the
            // ancestry service returns them.
            var modelProperties = resourceAncestryService.AncestryProperties(resourceProperties).FirstOrDefault(p => p.ResourceType == ModelResourceTypeName);

            // Example: a data source under a restricted model is hidden. One with no model
            // ancestor, or under an unrestricted model, stays visible.
            return modelProperties == null || !solutionAccess.ModelRestrictedToSimpleModelView(modelProperties, user.User);
        }

        public bool ShouldHideDescendants(ResourceProperties properties)
        {
            if (resourceTypeInfoManager.GetType(properties.ResourceType) == typeof(ModelResource))
            {
                return solutionAccess.ModelRestrictedToSimpleModelView(properties, user.User);
            }

            return false;
        }
    }
}
