using System;
using System.Collections.Generic;
using System.Threading;
using Autofac;
using HtmlAgilityPack;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
    public class RichTextEvaluator : IRichTextEvaluator
    {
        private RichTextContext RichTextContext { get; }

        public RichTextObject ResourceInstance => RichTextContext.ResourceInstance;

        // AsyncLocal is used here instead of ThreadLocal in order to support
        //   async/await operations safely. The HTTP/2 SignalR-powered Report
        //   Packages feature uses async awaits, so this protects against losing the
        //   value if there is an async operation in between setting and
        //   accessing the variable.
        private static readonly AsyncLocal<string> _executedForOverride = new AsyncLocal<string>();
        public static string ExecutedForOverride
        {
            get { return _executedForOverride.Value; }
            set { _executedForOverride.Value = value; }
        }

        private readonly AllowScriptsInRichText _allowScriptsInRichText;
        private readonly IEnumerable<IRichTextTokenEvaluator> _tokenEvaluators;

        public RichTextEvaluator(RichTextContext richTextContext, AllowScriptsInRichText allowScriptsInRichText, IEnumerable<IRichTextTokenEvaluator> tokenEvaluators)
        {
            RichTextContext = richTextContext;

            _allowScriptsInRichText = allowScriptsInRichText;
            _tokenEvaluators = tokenEvaluators;

            // Filter providers are rebuilt from the titled context on every construction, so stale
            // providers from earlier use are cleared first.
            RichTextContext.TokenContext.IfIs<IHasTitle>(hasTitle =>
            {
                EnsureFilterProviders(ResourceInstance, hasTitle);
            });
        }

        public const string InsertionPlaceholderId = "DynamicInsertionPlaceholder";
        public const string InsertionPlaceholder = "<span id=\"" + InsertionPlaceholderId + "\"></span>";

        public void UpdateContent(string html)
        {
            ResourceInstance.ContentHtml = html;
            Evaluate();
        }

        private static void EnsureFilterProviders(RichTextObject resourceInstance, IHasTitle titleContext)
        {
            resourceInstance.FilterProviders.Clear();
            titleContext.AddTitleFilterProviders(resourceInstance);
        }

        /// <summary>
        /// Evaluates the resource content (<see cref="ResourceInstance"/>.<see cref="RichTextObject.ContentHtml"/>), takes that and
        /// updates the resource content with that same version with a new localization (CurrentUICulture).
        /// </summary>
        /// <returns>The evaluated content that gets stored to the resource with the new localization.</returns>
        public string Evaluate()
        {
            var localizableString = ResourceInstance.SerializedContentHtml;

            if (localizableString.IsNotEmpty())
            {
                // Only the current value culture's translation is replaced with the evaluated
                // html.
                localizableString.ImportTranslation(localizableString.ValueCultureName, Evaluate(localizableString.Value));
            }

            return localizableString.Value;
        }

        /// <summary>
        /// Only evaluates the html and does not update <see cref="ResourceInstance"/>.<see cref="RichTextObject.ContentHtml"/>.
        /// </summary>
        /// <returns>The evaluated <paramref name="html"/> and does not update <see cref="ResourceInstance"/>.</returns>
        public string Evaluate(string html)
        {
            // Sanitize user content unless scripts are allowed in rich text.
            html = _allowScriptsInRichText.Value ? html : HtmlSanitizer.Sanitize(html);

            // Evaluate tokens
            var doc = new HtmlDocument();
            doc.LoadHtml(html);

            // With any parse error, or with no token nodes, the sanitized but unevaluated html is
            // returned.
            if (doc.ParseErrors.None())
            {
                // All of our BI tokens will have the "Pelvazo" prefix.
                var nodes = doc.DocumentNode.SelectNodes("//*[starts-with(@class, 'Pelvazo')]");
                if (nodes != null)
                {
                    foreach (var node in nodes)
                    {
                        EvaluatePelvazoTokenNode(node);
                    }
                    return doc.DocumentNode.InnerHtml;
                }
            }

            return html;
        }

        private void EvaluatePelvazoTokenNode(HtmlNode pelvazoTokenNode)
        {
            // Every evaluator sees every node; each decides by the node's class whether it
            // applies, and runs in the order given.
            _tokenEvaluators.ForEach(evaluator => evaluator.Evaluate(pelvazoTokenNode, RichTextContext));
        }

        public void InsertLink(Guid resourceId)
        {
            string linkHtml = ResourceInstance.CreateLinkHtml(resourceId, ResourceLinkType.OpenResource);
            InsertToken(linkHtml);
        }

        public void InsertToken(string replacementHtml)
        {
            // Insert to end of document if a dynamic insertion placeholder was not inserted.
            if (!ResourceInstance.ContentHtml.Contains(InsertionPlaceholder))
            {
                ResourceInstance.ContentHtml += InsertionPlaceholder;
            }

            UpdateContent(ResourceInstance.ContentHtml.Replace(InsertionPlaceholder, replacementHtml));
        }

        public void RemoveInsertionPlaceholder()
        {
            ResourceInstance.ContentHtml = ResourceInstance.ContentHtml.Replace(InsertionPlaceholder, string.Empty);
        }
    }
}
