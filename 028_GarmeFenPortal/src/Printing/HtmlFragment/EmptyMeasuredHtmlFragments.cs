/*
 * Supplies two measured fragments that have no content, style sheets, scripts or client object
 * builders. PageBreakFragment carries a height given by the caller, so a paginator can count
 * vertical space that prints nothing. EmptyMeasuredHtmlFragment is a zero-height singleton,
 * reachable only through Instance because its constructor is private.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    internal class PageBreakFragment : IMeasuredHtmlFragment
    {
        public PageBreakFragment(Pixels height)
        {
            Height = height;
        }

        public string Contents => string.Empty;

        public IEnumerable<IStyleSheet> StyleSheets
        {
            // An iterator whose only statement is yield break returns an empty sequence, never
            // null.
            get{ yield break; }
        }

        public PrintScriptBundles Scripts => PrintScriptBundles.None;

        public IEnumerable<IClientObjectBuilder> ClientObjectBuilders
        {
            get { yield break; }
        }

        public Pixels Height { get; }
    }

    public class EmptyMeasuredHtmlFragment : IMeasuredHtmlFragment
    {
        private EmptyMeasuredHtmlFragment()
        {
        }

        public static readonly IMeasuredHtmlFragment Instance = new EmptyMeasuredHtmlFragment();

        public string Contents => string.Empty;

        public IEnumerable<IStyleSheet> StyleSheets
        {
            get{ yield break; }
        }

        public PrintScriptBundles Scripts => PrintScriptBundles.None;

        public IEnumerable<IClientObjectBuilder> ClientObjectBuilders
        {
            get { yield break; }
        }

        /// <summary>
        /// With zero height, adding this fragment to a page never uses up any of the page's space.
        /// </summary>
        public Pixels Height => (Pixels)0f;
    }
}
