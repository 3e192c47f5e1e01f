/*
 * Builds help links: tooltip and error keys become prefixed context ids added to a docs base
 * address chosen by the preview-docs switch, and knowledge base ids are added to a fixed support
 * path. The interface members forward to the static ones.
 */
using System;

namespace GarmeFen.Core
{
    public class HelpUrlGenerator : IHelpUrlGenerator
    {
        // The injected form (IHelpUrlGenerator) answers what the static members answer; the client's help base is the docs base.
        string IHelpUrlGenerator.LearningHubBaseUrl => DocsBaseUrl();
        string IHelpUrlGenerator.Url(string context) => Url(context);
        string IHelpUrlGenerator.ForTooltip(string key) => ForTooltip(key);
        string IHelpUrlGenerator.ForTooltip(string contextKey, string key) => ForTooltip(contextKey, key);
        string IHelpUrlGenerator.ForError(string key) => ForError(key);
        string IHelpUrlGenerator.ForError(Exception exception) => ForError(exception);
        string IHelpUrlGenerator.KnowledgeBase(string kbId) => KnowledgeBase(kbId);
        string IHelpUrlGenerator.DocsBaseUrl() => DocsBaseUrl();

        /// <summary>
        /// Example: key "Save" gives context "T_Save", so the result is the docs base followed by
        /// "?contextId=T_Save".
        /// </summary>
        public static string ForTooltip(string key)
        {
            return Url("T_" + key);
        }

        public static string ForTooltip(string contextKey, string key)
        {
            return Url("T_" + contextKey + "_" + key);
        }

        /// <summary>
        /// A HelpLink starting with "E_" is treated as a key and expanded into a URL; any other
        /// HelpLink, including null or a full address, is returned unchanged.
        /// </summary>
        public static string ForError(Exception exception)
        {
            return exception.HelpLink != null && exception.HelpLink.StartsWith("E_")
                       ? Url(exception.HelpLink)
                       : exception.HelpLink;
        }

        public static string ForError(string key)
        {
            return Url("E_" + key);
        }

        /// <summary>
        /// A null context yields the bare base address; any other context is appended exactly as
        /// given.
        /// </summary>
        public static string Url(string context)
        {
            string url = DocsBaseUrl();
            return context != null ? url + "?contextId=" + context : url;
        }

        public static string DocsBaseUrl()
        {
            // The switch is checked on each call, so every URL built afterwards follows its
            // current state.
            return CoreSwitch.PreviewDocs.Enabled ? "https://preview.docs.example/" : "https://docs.product.example/";
        }

        public static string KnowledgeBase(string kbId)
        {
            return "https://support.product.example/hc/articles/" + kbId;
        }
    }
}
