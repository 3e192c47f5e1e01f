using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarmeFen.Core.Resources;
using Pelvazo.Helpers;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Helpers
{
    public partial class DeleteResourceMessageFactory
    {
        /// <summary>
        /// The resources that depend on those being deleted, as a list under a heading: the first
        /// <see cref="NumberOfDependentResourcesDisplayed"/> names (HTML-escaped), and an ellipsis entry when the list
        /// holds more (GetDependentResources takes one more than it displays to tell).
        /// </summary>
        private static string GetDependentResourcesHtml(IReadOnlyList<ResourceProperties> dependentResources)
        {
            var sb = new StringBuilder();

            sb.Append("<br/>");
            sb.Append("<br/>");
            sb.Append(JavaScriptHelper.EscapeForHtmlInnerText(FolderText.Message_DependentResources));

            sb.Append("<ul class='delete-resource-dependents'>");

            foreach (var resource in dependentResources.Take(NumberOfDependentResourcesDisplayed))
                sb.Append("<li>" + JavaScriptHelper.EscapeForHtmlInnerText(resource.Name.ToString()) + "</li>");

            if (dependentResources.Count > NumberOfDependentResourcesDisplayed)
                sb.Append("<li>...</li>");

            sb.Append("</ul>");

            return sb.ToString();
        }
    }
}
