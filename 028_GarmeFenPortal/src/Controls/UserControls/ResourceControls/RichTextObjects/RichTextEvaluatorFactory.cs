/*
 * Builds RichTextEvaluator instances, each given a fresh RichTextContext filled from the arguments
 * and a fixed list of token evaluators. The plain, state-pocket and view-state variants differ
 * only in which key they record in the context. The view-state overloads all chain down to the
 * five-argument one. The IHasTitle overloads use the title's rich-text object as content and the
 * titled resource as token context. A stripping evaluator gets an empty context and only the
 * token-stripping evaluator.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.UserControls.RichTextEditor;
using GarmeFen.Resources;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
    /// <summary>
    /// One factory is made per lifetime scope, and every evaluator it creates shares its injected
    /// token evaluators.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IRichTextEvaluatorFactory) })]
    public class RichTextEvaluatorFactory : IRichTextEvaluatorFactory
    {
        private readonly NonResourcePelvazoTokenEvaluator _nonResourcePelvazoTokenEvaluator;
        private readonly ResourceLinkTokenEvaluator _resourceLinkTokenEvaluator;
        private readonly ResourceReferenceEvaluator _resourceReferenceEvaluator;
        private readonly TokenStrippingEvaluator _tokenStrippingEvaluator;
        private readonly AllowScriptsInRichText _allowScriptsInRichText;

        public RichTextEvaluatorFactory(NonResourcePelvazoTokenEvaluator nonResourcePelvazoTokenEvaluator, 
            ResourceLinkTokenEvaluator resourceLinkTokenEvaluator,
            ResourceReferenceEvaluator resourceReferenceEvaluator, TokenStrippingEvaluator tokenStrippingEvaluator,
            AllowScriptsInRichText allowScriptsInRichText)
        {
            _nonResourcePelvazoTokenEvaluator = nonResourcePelvazoTokenEvaluator;
            _resourceLinkTokenEvaluator = resourceLinkTokenEvaluator;
            _resourceReferenceEvaluator = resourceReferenceEvaluator;
            _tokenStrippingEvaluator = tokenStrippingEvaluator;
            _allowScriptsInRichText = allowScriptsInRichText;
        }

        // Order matters: RichTextEvaluator runs every evaluator on each token node in this order,
        // so non-resource tokens are handled before links and references. A new array is built on
        // each access.
        private IEnumerable<IRichTextTokenEvaluator> TokenEvaluators =>
            new IRichTextTokenEvaluator[] { _nonResourcePelvazoTokenEvaluator, _resourceLinkTokenEvaluator, _resourceReferenceEvaluator };

        public IRichTextEvaluator Create(RichTextObject resourceInstance, Resource tokenContext,
            bool embedImages = false, int maxImageWidth = 0, bool skipExecutedForTokenEvaluation = false)
        {
            // This context has no state-pocket or view-state key, only the content, the token
            // context and the image and ExecutedFor options.
            var richTextContext = new RichTextContext
            {
                TokenContext = tokenContext,
                EmbedImages = embedImages,
                MaxImageWidth = maxImageWidth,
                ResourceInstance = resourceInstance,
                SkipExecutedForTokenEvaluation = skipExecutedForTokenEvaluation
            };

            return new RichTextEvaluator(richTextContext, _allowScriptsInRichText, TokenEvaluators);
        }

        public IRichTextEvaluator CreateStrippingEvaluator()
        {
            // The empty context has no resource instance or token context, and the stripping
            // evaluator is the only one applied to each token node.
            return new RichTextEvaluator(new RichTextContext(), _allowScriptsInRichText, new IRichTextTokenEvaluator[] { _tokenStrippingEvaluator });
        }

        public IRichTextEvaluator CreateForStatePocket(string statePocketKey, RichTextObject resourceInstance, Resource tokenContext,
            bool embedImages = false, int maxImageWidth = 0, bool skipExecutedForTokenEvaluation = false)
        {
            // Same as Create, except that the state pocket key is also recorded.
            var richTextContext = new RichTextContext
            {
                StatePocketKey = statePocketKey,
                TokenContext = tokenContext,
                EmbedImages = embedImages,
                MaxImageWidth = maxImageWidth,
                ResourceInstance = resourceInstance,
                SkipExecutedForTokenEvaluation = skipExecutedForTokenEvaluation
            };

            return new RichTextEvaluator(richTextContext, _allowScriptsInRichText, TokenEvaluators);
        }

        public IRichTextEvaluator CreateForViewState(string viewStateKey, IHasTitle titledResource)
        {
            // The title's rich-text object is the content and the titled resource is the token
            // context. The cast throws InvalidCastException when the IHasTitle is not a Resource.
            return CreateForViewState(viewStateKey, titledResource.Title.ResourceForWrite, (Resource) titledResource);
        }

        public IRichTextEvaluator CreateForViewState(string viewStateKey, IHasTitle titledResource, bool embedImages,
            int maxImageWidth)
        {
            return CreateForViewState(viewStateKey, titledResource.Title.ResourceForWrite, (Resource)titledResource, embedImages, maxImageWidth);
        }

        public IRichTextEvaluator CreateForViewState(string viewStateKey, RichTextObject resourceInstance, Resource tokenContext)
        {
            // Uses the same defaults as Create: no embedded images and a maximum image width of 0.
            return CreateForViewState(viewStateKey, resourceInstance, tokenContext, false, 0);
        }

        public IRichTextEvaluator CreateForViewState(string viewStateKey, RichTextObject resourceInstance, Resource tokenContext,
            bool embedImages, int maxImageWidth)
        {
            // The view-state variants do not set SkipExecutedForTokenEvaluation, so it keeps
            // whatever default the context has.
            var richTextContext = new RichTextContext
            {
                ViewStateKey = viewStateKey,
                TokenContext = tokenContext,
                EmbedImages = embedImages,
                MaxImageWidth = maxImageWidth,
                ResourceInstance = resourceInstance
            };

            return new RichTextEvaluator(richTextContext, _allowScriptsInRichText, TokenEvaluators);
        }
    }
}
