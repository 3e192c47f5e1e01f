/*
 * Fills rich-text tokens that do not point to another resource with live values: the executing
 * user, the current time, the last processing time of a connected cube, and the context resource's
 * creator, modifier and their dates. Evaluate reads the node's first class, strips "Pelvazo" from
 * it and continues only if the rest names a RichTextInsertToken. EvaluateRichTextInsertionToken
 * then computes the HTML for that token, writes it into the node and resets the node's title and
 * contentEditable attributes. Date values use the node's format attribute or a culture default.
 */
using Autofac.AttributeExtensions;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Text;
using Pelvazo.Time.Formatting;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
    /// <summary>
    /// Registered once in the container, both as its own type and as one of the
    /// IRichTextTokenEvaluator set; it keeps no per-request fields and reads the user through
    /// static lookups on each call.
    /// </summary>
    [SingleInstance(As = new[] { typeof(NonResourcePelvazoTokenEvaluator), typeof(IRichTextTokenEvaluator) })]
    public class NonResourcePelvazoTokenEvaluator : IRichTextTokenEvaluator
    {
        public void Evaluate(HtmlNode pelvazoTokenNode, RichTextContext context)
        {
            // Only the first class name is checked, so "PelvazoDateAndTime uneditable" yields
            // "PelvazoDateAndTime". A node with no class attribute would throw here rather than
            // being skipped.
            var possibleTokenName = pelvazoTokenNode.Attributes["class"].Value.Split(' ').FirstOrDefault() ?? String.Empty;
            // This removes every "Pelvazo" occurrence, so "PelvazoCreatedOn" becomes "CreatedOn".
            // That is then compared case-sensitively against the RichTextInsertToken names.
            possibleTokenName = possibleTokenName.Replace("Pelvazo", String.Empty);
            bool isInsertToken = Enum.GetNames(typeof(RichTextInsertToken)).ToList().Contains(possibleTokenName);

            // A class that names no insert token leaves the node untouched, so the link and
            // reference evaluators can handle it.
            if (isInsertToken)
            {
                var richTextInsertionToken = (RichTextInsertToken)Enum.Parse(typeof(RichTextInsertToken), possibleTokenName);
                EvaluateRichTextInsertionToken(pelvazoTokenNode, richTextInsertionToken, context.TokenContext, context.SkipExecutedForTokenEvaluation);
            }
        }

        // The AsyncLocal override on RichTextEvaluator wins whenever it is non-empty; otherwise
        // the signed-in user's name is used.
        private static string ExecutedFor => RichTextEvaluator.ExecutedForOverride.IsNotEmpty()
            ? RichTextEvaluator.ExecutedForOverride
            : User.CurrentUser.Name;

        private static void EvaluateRichTextInsertionToken(HtmlNode pelvazoTokenNode, RichTextInsertToken token,
            Resource tokenContext, bool skipExecutedForTokenEvaluation)
        {
            string evaluatedTokenHtml = null;
            // The node's own format attribute wins; otherwise the current formatting culture's
            // full date with short time and UTC offset is used. Every date case below uses this
            // format.
            string format = pelvazoTokenNode.Attributes["format"]?.Value ?? DateTimeFormattingExtensions.FullDateShortTimeWithUtcOffset(CurrentCultures.Formatting);

            ResourceProperties tokenContextProperties = GetTokenContextPropertiesSafe(tokenContext);

            switch (token)
            {
                case RichTextInsertToken.ExecutedFor:
                    // With skipping on, the result stays null, so the node shows the bracketed
                    // token name below instead of a user name. The name is HTML-encoded because it
                    // goes into InnerHtml.
                    evaluatedTokenHtml = skipExecutedForTokenEvaluation ? null : WebUtility.HtmlEncode(ExecutedFor);
                    break;
                case RichTextInsertToken.ExecutedOn:
                    evaluatedTokenHtml = DateTime.Now.FormatWithSafeLocal(CurrentCultures.Formatting, format);
                    break;
                case RichTextInsertToken.LastProcessedTime:
                    // If this chain yields null, the no-connection label is shown instead of the
                    // bracketed placeholder.
                    evaluatedTokenHtml =
                        (tokenContext as IHasCubeConnections).Safe(
                            ol => ol.Connections.SingleOrDefaultIfMore().Safe(cc =>
                                CubeDefinitionFactory.GetCubeDef(cc).LastUpdateTime.FormatWithSafeLocal(
                                    CurrentCultures.Formatting, format)))
                        ?? RichTextObjectText.Label_NoConnectionOrMoreThan1;
                    break;
                case RichTextInsertToken.CreatedBy:
                    evaluatedTokenHtml = tokenContextProperties.Safe(p => WebUtility.HtmlEncode(p.CreatedBy.Name));
                    break;
                case RichTextInsertToken.CreatedOn:
                    evaluatedTokenHtml = tokenContextProperties.Safe(p =>
                        p.Created.FormatWithSafeLocal(CurrentCultures.Formatting, format));
                    break;
                case RichTextInsertToken.ModifiedBy:
                    evaluatedTokenHtml = tokenContextProperties.Safe(p => WebUtility.HtmlEncode(p.ModifiedBy.Name));
                    break;
                case RichTextInsertToken.ModifiedOn:
                    evaluatedTokenHtml = tokenContextProperties.Safe(p =>
                        p.Modified.FormatWithSafeLocal(CurrentCultures.Formatting, format));
                    break;
            }

            // This is either static text or a date
            pelvazoTokenNode.InnerHtml = evaluatedTokenHtml ?? "[" + token.GetLocalized() + "]";
            // Append adds rather than replaces, so the old title is removed first to leave a
            // single tooltip holding the token's localized description.
            pelvazoTokenNode.Attributes.Remove("title");
            pelvazoTokenNode.Attributes.Append("title", token.GetLocalizedDescription());
            pelvazoTokenNode.Attributes.Remove("contentEditable");
        }

        // Returns properties only for a persisted resource; an absent or unsaved context gives
        // null.
        private static ResourceProperties GetTokenContextPropertiesSafe(Resource tokenContext)
        {
            // If there's no tokenContext (the user is previewing), return null
            return tokenContext?.IsPersisted == true ? tokenContext.Properties : null;
        }
    }
}
