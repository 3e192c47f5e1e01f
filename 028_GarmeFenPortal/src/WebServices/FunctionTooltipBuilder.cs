/*
 * Builds the HTML for a function's rich tooltip: a div with class functionTooltip that holds the
 * summary controls from the injected summary builder and, when the injected URL builder yields a
 * help URL, a separator line and a help link. Both collaborators come in through the constructor
 * and are reused for every call. The element tree is fully assembled before it is rendered to a
 * string in one step.
 */
namespace GarmeFen.Portal.WebServices
{
    using System;
    using System.Web.UI.HtmlControls;
    using Resources;
    using GarmeFen.Core.Resources;
    using GarmeFen.Portal.Controls;
    using Pelvazo.Query.QueryParts;
    using Pelvazo.Web.Core;
    using Pelvazo.Text;
    using Pelvazo.Collections;

    public class FunctionTooltipBuilder
    {
        IFunctionHelpUrlBuilder _helpUrlBuilder;
        FunctionSummaryHtmlBuilder _functionSummaryHtmlBuilder;

        public FunctionTooltipBuilder(IFunctionHelpUrlBuilder helpUrlBuilder, FunctionSummaryHtmlBuilder functionSummaryHtmlBuilder)
        {
            _helpUrlBuilder = helpUrlBuilder;
            _functionSummaryHtmlBuilder = functionSummaryHtmlBuilder;
        }

        /// <summary>
        /// Returns the rendered markup of the tooltip div; a null template is rejected before any
        /// control is built.
        /// </summary>
        public string BuildRichTooltip(ExpressionTemplate function)
        {
            if (function == null)
            {
                throw new ArgumentNullException("function");
            }

            var tooltipElement = new HtmlGenericControl("div");
            tooltipElement.Attributes["class"] = "functionTooltip";

            // Summary controls are appended in the order the summary builder returns them, so they
            // always come before the optional help section.
            _functionSummaryHtmlBuilder.CreateFunctionSummaryControls(function).ForEach(c => tooltipElement.Controls.Add(c));

            string helpUrl = _helpUrlBuilder.Build(function);

            // When the URL builder gives an empty URL, no help section is added and the tooltip
            // holds only the summary.
            if (helpUrl.IsNotEmpty())
            {
                HtmlGenericControl helpLinkElement = CreateHelpLinkElement(helpUrl);
                tooltipElement.Controls.Add(helpLinkElement);
            }

            return tooltipElement.RenderSimpleControlAsString();
        }

        /// <summary>
        /// Produces div &gt; hr, then an anchor that opens helpUrl in a new window and wraps an
        /// icon div and a text span.
        /// </summary>
        static HtmlGenericControl CreateHelpLinkElement(string helpUrl)
        {
            var linkContainerElement = new HtmlGenericControl("div")
            {
                Controls = {new HtmlGenericControl("hr")}
            };

            HtmlGenericControl helpLink = new HtmlGenericControl("a");
            helpLink.Attributes["href"] = helpUrl;
            helpLink.Attributes["target"] = "_blank";
            linkContainerElement.Controls.Add(helpLink);

            HtmlGenericControl helpLinkIcon = new HtmlGenericControl("div");
            helpLinkIcon.Attributes["class"] = "icon-16 i-pages-images-help";
            helpLink.Controls.Add(helpLinkIcon);

            // InnerHtml inserts the label as markup, not as encoded text.
            HtmlGenericControl helpLinkText = new HtmlGenericControl("span") { InnerHtml = WebCoreText.Label_MoreHelp };
            helpLink.Controls.Add(helpLinkText);

            return linkContainerElement;
        }
    }
}
