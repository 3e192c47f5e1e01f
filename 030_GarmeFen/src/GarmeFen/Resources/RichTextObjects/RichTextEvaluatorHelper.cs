using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Localization;

namespace GarmeFen.Resources.RichTextObjects
{
    ///<summary>
    /// RichText methods.
    ///</summary>
    public static class RichTextEvaluatorHelper
    {
        /// <summary>
        /// Create a reference to a resource and returns the CSS class needed for replacing the content in user resource output.
        /// </summary>
        /// <typeparam name="TResource">The type of resource to reference.</typeparam>
        /// <param name="richTextObject">The current RichText object</param>
        /// <param name="resourceId">The id of the resource to reference.</param>
        /// <returns>The CSS class needed to replace the resource content in user resource output.</returns>
        public static string CreateResourceReferenceAndGetClass<TResource>(this RichTextObject richTextObject, Guid resourceId)
            where TResource : Resource
        {
            // Each call stores a new reference under a fresh id, so embedding the same resource
            // twice yields two separate entries rather than a shared one.
            Guid referenceId = CreateResourceReference<TResource>(richTextObject, resourceId);
            return GetResourceReferenceClass(referenceId, resourceId);
        }

        /// <summary>
        /// Create a reference to a resource and returns the CSS class needed for replacing the content in user resource output.
        /// </summary>
        /// <typeparam name="TResource">The type of resource to reference.</typeparam>
        /// <param name="richTextObject">The current RichText object</param>
        /// <param name="resourceId">The id of the resource to reference.</param>
        /// <param name="linkType">The type of link to create.</param>
        /// <returns>The CSS class needed to create a link to the resource in the user resource output.</returns>
        public static string CreateResourceReferenceAndGetLinkToken<TResource>(this RichTextObject richTextObject, Guid resourceId, ResourceLinkType linkType)
            where TResource : Resource
        {
            Guid referenceId = CreateResourceReference<TResource>(richTextObject, resourceId);
            return GetResourceLinkClassToken(referenceId, resourceId, linkType);
        }

        /// <summary>
        /// Create a reference to a resource and returns the link standin HTML for the MenuScript to replace with the full link.
        /// </summary>
        /// <param name="richTextObject">The current RichText object</param>
        /// <param name="resourceId">The id of the resource to reference.</param>
        /// <param name="linkType">The type of link to create.</param>
        /// <returns>The html to replace with the link and display name for this resource</returns>
        public static string CreateLinkHtml(this RichTextObject richTextObject, Guid resourceId, ResourceLinkType linkType)
        {
            var token = CreateResourceReferenceAndGetLinkToken<Resource>(richTextObject, resourceId, linkType);
            // The span is empty and marked uneditable; the trailing non-breaking space gives the
            // cursor somewhere to land after the inserted link.
            return $@"<span class=""{token} uneditable""></span>&nbsp;";
        }

        /// <summary>
        /// The returned id is the storage key, not the resource id; content must carry this key or
        /// the reference is pruned on the next save.
        /// </summary>
        private static Guid CreateResourceReference<TResource>(this RichTextObject richTextObject,
                                                               Guid resourceId)
            where TResource : Resource
        {
            IResourceReference resourceReference;
            // The reference is built under the system user context, so creating it does not depend
            // on the current user's access to the target resource.
            using (new SystemUserContext())
            {
                resourceReference = new ResourceReference<TResource>(resourceId, (LocalizableString)null);
            }
            var id = Guid.NewGuid();
            richTextObject.ResourceReferenceStorage[id] = resourceReference;
            return id;
        }

        ///<summary>
        /// Get the reference CSS class for a reference Guid and a resource Guid.
        ///</summary>
        public static string GetResourceReferenceClass(Guid referenceId, Guid resourceId)
        {
            // Produces two class names, e.g. "PelvazoResourceReference:{<refId>}
            // PelvazoResourceId:{<resId>}"; the reference name must come first because the parser
            // matches class attributes that start with the token.
            return string.Format("{0}:{{{1}}} {2}:{{{3}}}", RichTextObject.PelvazoResourceReference,
                                                        referenceId,
                                                        RichTextObject.PelvazoResourceId,
                                                        resourceId);
        }

        /// <summary>
        /// Get the reference CSS class for a reference Guid and a resource Guid.
        /// </summary>
        /// <param name="referenceId">The id of the stored reference.</param>
        /// <param name="resourceId">The resource id being referenced.</param>
        /// <param name="linkType">The type of link to create.</param>
        /// <returns>The link replacement token.</returns>
        public static string GetResourceLinkClassToken(Guid referenceId, Guid resourceId, ResourceLinkType linkType)
        {
            // For example, a link type of Popup would give "popup-link" as a third class name
            // after the two id classes.
            var linkTypeToken = linkType.ToString().ToLowerInvariant() + "-link";
            // The link token leads the class string so the link parser's starts-with match finds
            // it.
            return string.Format("{0}:{{{1}}} {2}:{{{3}}} {4}", RichTextObject.PelvazoResourceLink,
                                                            referenceId,
                                                            RichTextObject.PelvazoResourceId,
                                                            resourceId,
                                                            linkTypeToken);
        }

        /// <summary>
        /// Gets the localized type name of this resource.
        /// </summary>
        /// <param name="resource">The resource to get the type name for.</param>
        /// <returns>A localized string of the resource type name.</returns>
        public static string LocalizedTypeName(this Resource resource)
        {
            return ResourceTypeManager.GetLocalizedResourceTypeName(resource.GetType());
        }
    }
}
