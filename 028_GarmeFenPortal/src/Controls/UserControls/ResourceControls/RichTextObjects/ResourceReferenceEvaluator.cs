/*
 * Resolves rich-text tokens that reference another resource and hands each one to the evaluator
 * for its type: named set, calculated member or image blob. Evaluate parses the reference ids from
 * the node and looks up the reference in the rich-text object's storage. If that reference is
 * missing or its resource no longer exists, it falls back to legacy resource-id tokens.
 * EvaluateResourceReferenceToken marks the node uneditable and then picks one of three outcomes: a
 * broken-reference error, a no-permission message, or type dispatch in EvaluateResourceToken.
 * During dispatch, two exception types are rethrown to the caller; other failures become an error
 * message on the node.
 */
using Autofac.AttributeExtensions;
using HtmlAgilityPack;
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Blobs;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Exceptions;
using Pelvazo.Helpers;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
    /// <summary>
    /// A new instance is made per lifetime scope, holding the three type-specific evaluators it
    /// dispatches to.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(ResourceReferenceEvaluator), typeof(IRichTextTokenEvaluator) })]
    public class ResourceReferenceEvaluator : IRichTextTokenEvaluator
    {
        private readonly NamedSetTokenEvaluator _namedSetTokenEvaluator;
        private readonly ImageBlobTokenEvaluator _imageBlobTokenEvaluator;
        private readonly CalculatedMemberTokenEvaluator _calculatedMemberTokenEvaluator;

        public ResourceReferenceEvaluator(NamedSetTokenEvaluator namedSetTokenEvaluator, ImageBlobTokenEvaluator imageBlobTokenEvaluator, CalculatedMemberTokenEvaluator calculatedMemberTokenEvaluator)
        {
            _namedSetTokenEvaluator = namedSetTokenEvaluator;
            _imageBlobTokenEvaluator = imageBlobTokenEvaluator;
            _calculatedMemberTokenEvaluator = calculatedMemberTokenEvaluator;
        }

        public void Evaluate(HtmlNode pelvazoTokenNode, RichTextContext context)
        {
            // The "PelvazoResourceReference" class prefix decides which ids the parser reads from
            // the node.
            var resourceReferenceParser = new RichTextReferenceParser("PelvazoResourceReference");
            var resourceReferenceIds = resourceReferenceParser.Parse(pelvazoTokenNode);
            // More than one id yields none. With none, the empty second action runs and the node
            // is left unchanged.
            Maybe<Guid> maybeResourceReferenceId = resourceReferenceIds.SingleOrNoneIfMore();

            maybeResourceReferenceId.Do(referenceId =>
            {
                // A missing entry, or one that is not an IResourceReference, gives null here.
                var referenceAttempt = context.ResourceInstance.ResourceReferenceStorage.GetOrDefault(referenceId) as IResourceReference;

                // Attempt to fall back to the legacy ResourceId token
                if (referenceAttempt == null || !referenceAttempt.ResourceExists)
                {
                    // The fallback result replaces the first attempt even when it is null, and
                    // null leads to the broken-reference message.
                    referenceAttempt = AttemptResourceIdFallback(pelvazoTokenNode, context.ResourceInstance);
                }

                EvaluateResourceReferenceToken(pelvazoTokenNode, referenceAttempt, context);
            }, () => { });
        }

        private void EvaluateResourceReferenceToken(HtmlNode pelvazoTokenNode, IResourceReference resourceReference, RichTextContext context)
        {
            // Since this is an evaluated object, regardless of outcome, it is now uneditable.
            UpdateResourceNodeAttributes(pelvazoTokenNode);

            // Unknown resource doesn't exist or their reference doesn't exist
            if (resourceReference == null)
            {
                // A null resource matches none of the type checks in EvaluateResourceToken, so it
                // takes the broken-reference branch.
                EvaluateResourceToken(pelvazoTokenNode, null, context);
                return;
            }

            // Resource exists, but has been deleted or made inactive
            if (resourceReference.ResourceExists && !resourceReference.IsUsable)
            {
                EvaluateInaccessibleResourceToken(pelvazoTokenNode, resourceReference);
                return;
            }

            // Only load and use resource after permissions have been determined
            EvaluateResourceToken(pelvazoTokenNode, resourceReference.ResourceForWrite, context);
        }

        // The stale title is dropped before any evaluator sets its own tooltip. " uneditable" is
        // appended only when absent, so re-evaluating the same node does not stack it.
        private static void UpdateResourceNodeAttributes(HtmlNode node)
        {
            node.Attributes.Remove("title");
            string currentClass = node.Attributes["class"].Value;
            if (!currentClass.Contains("uneditable"))
            {
                node.Attributes["class"].Value = currentClass + " uneditable";
            }
            node.Attributes.Remove("contentEditable");
        }

        // The type tests run in order and the first match wins; any resource of another type, or
        // null, gets the broken-reference error.
        private void EvaluateResourceToken(HtmlNode node, Resource resource, RichTextContext context)
        {
            try
            {
                // Don't use CastIf here, because we don't want the null conversions to pollute the code execution.
                if (resource is PelvazoNamedSet pelvazoNamedSet)
                {
                    _namedSetTokenEvaluator.Evaluate(node, pelvazoNamedSet, context.ResourceInstance);
                }
                else if (resource is PelvazoCalculatedMember calculatedMember)
                {
                    _calculatedMemberTokenEvaluator.Evaluate(node, calculatedMember, context.ResourceInstance, context.TokenContext);
                }
                else if (resource is ImageBlob imageBlob)
                {
                    _imageBlobTokenEvaluator.Evaluate(node, context, imageBlob);
                }
                else
                {
                    SetErrorMessage(node, RichTextObjectText.Tooltip_BrokenReference);
                    node.Attributes.Remove("src");
                }
            }
            // This should bubble up to EvaluateResourceReferenceToken so that users can respond by removing
            // or changing the token
            catch (FilterByCalculationException)
            {
                throw;
            }
            // This should bubble up to the view so that users can interact
            catch (UnmappedQueryPartInReviewableResourceException)
            {
                throw;
            }
            catch (LocalizedException e)
            {
                // Users who can design this resource type see the advanced text, and others see
                // the simple one. The final message combines the localized type name, the resource
                // name and that text.
                var displayMessage = SecurityService.CanDesignType(resource, User.CurrentUser)
                    ? e.AdvancedErrorMessage
                    : e.SimpleErrorMessage;
                var message = RichTextObjectText.Label_FailedToGenerate_ExceptionMessage.FormatWith(
                    resource.LocalizedTypeName(), resource.Name.Value, displayMessage);
                SetErrorMessage(node, message);
            }
            catch (Exception)
            {
                // Any other failure gives a generic message with only the type and name, so the
                // exception text never reaches the node.
                var message = RichTextObjectText.Label_FailedToGenerate.FormatWith(
                    resource.LocalizedTypeName(), resource.Name.Value);
                SetErrorMessage(node, message);
            }
        }

        private static void SetErrorMessage(HtmlNode node, string errorDetails)
        {
            // An img has no inner content to show, so its error text goes into alt. For other
            // nodes the error replaces the content. In both cases the details, when given, become
            // an escaped title.
            if (node.Name == "img")
            {
                node.SetAttributeValue("alt", Portal.FrameworkScripts.CommonText.Label_Error);
                if (errorDetails != null)
                {
                    node.SetAttributeValue("title",
                        JavaScriptHelper.EscapeForHtml(errorDetails));
                }
            }
            else
            {
                node.InnerHtml = Portal.FrameworkScripts.CommonText.Label_Error;
                if (errorDetails != null)
                {
                    node.SetAttributeValue("title", JavaScriptHelper.EscapeForHtml(errorDetails));
                }
            }
        }

        private static void EvaluateInaccessibleResourceToken(HtmlNode node, IResourceReference resourceReference)
        {
            // The name is read through InsecureResourceService so it can be shown even though the
            // reference is not usable. It is escaped for inner text, and the tooltip names the
            // localized type.
            var resource = InsecureResourceService.Static.GetResourceForRead(resourceReference.Id);
            node.InnerHtml = RichTextObjectText.Label_NoPermission.FormatWith(JavaScriptHelper.EscapeForHtmlInnerText(resource.Name.Value));
            // UpdateResourceNodeAttributes already removed the title, so after this append the
            // node has just this one.
            node.Attributes.Append("title", RichTextObjectText.Tooltip_NoPermissions.FormatWith(resource.LocalizedTypeName()));
        }

        private static IResourceReference AttemptResourceIdFallback(HtmlNode pelvazoTokenNode, RichTextObject resourceInstance)
        {
            // Legacy tokens carry their ids under the "PelvazoResourceId" class prefix instead.
            var resourceReferenceParser = new RichTextReferenceParser("PelvazoResourceId");
            var resourceIds = resourceReferenceParser.Parse(pelvazoTokenNode);
            // Built once, so the existence checks run a single time; the last existing id is
            // returned, matching the class left on the node.
            var resourceReferences = resourceIds.Select(referenceId => new ResourceReference<Resource>(referenceId))
                .Where(reference => reference.ResourceExists).ToList();

            resourceReferences.ForEach(reference =>
            {
                // Each existing id gets a reference created on the rich-text object, and the class
                // returned for it overwrites the node's class.
                pelvazoTokenNode.Attributes["class"].Value = 
                    RichTextEvaluatorHelper.CreateResourceReferenceAndGetClass<Resource>(resourceInstance, reference.Id);
            });

            return resourceReferences.LastOrDefault();
        }
    }
}
