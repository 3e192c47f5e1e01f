/*
 * Assembles a print page's script text in a fixed order. Client-object scripts come first, then
 * the two Microsoft Ajax libraries, then one bundle chosen by the requested flag combination.
 * Client objects come from the caller's builders plus the feature-switch builder; the factory
 * turns each into script text and the results are joined with newlines. All file text is read
 * through the combined content provider.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.ScriptLoaders;
using Pelvazo.Web.Core.Scripts;
using static System.Environment;

namespace GarmeFen.Portal.Printing
{
    public class PrintScriptBuilder : IPrintScriptBuilder
    {
        private readonly ICombinedContentProvider _contentProvider;
        private readonly IUncachedClientObjectScriptFactory _clientObjectScriptFactory;
        private readonly AvailableFeatureSwitchesClientObjectBuilder _availableFeatureSwitchesClientObjectBuilder;

        public PrintScriptBuilder(
            ICombinedContentProvider contentProvider, 
            IUncachedClientObjectScriptFactory clientObjectScriptFactory,
            AvailableFeatureSwitchesClientObjectBuilder availableFeatureSwitchesClientObjectBuilder)
        {
            _contentProvider = contentProvider;
            _clientObjectScriptFactory = clientObjectScriptFactory;
            _availableFeatureSwitchesClientObjectBuilder = availableFeatureSwitchesClientObjectBuilder;
        }

        public string BuildScript(PrintScriptBundles scripts, IEnumerable<IClientObjectBuilder> clientObjectBuilders)
        {
            return ClientObjects(clientObjectBuilders) + MicrosoftAjaxScripts + ScriptBundles(scripts);
        }

        private string ClientObjects(IEnumerable<IClientObjectBuilder> clientObjectBuilders)
        {
            // The feature-switch builder is added on every call, after the caller's builders.
            var allClientObjectBuilders = clientObjectBuilders
                .Append(_availableFeatureSwitchesClientObjectBuilder)
                .ToList();

            var nonOverridingScriptClientObjectBuilders = allClientObjectBuilders.Where(b => !b.OverridesExisting);
            
            // Overriding builders are deduplicated by Id and placed ahead of all non-overriding
            // ones, which are kept in full, duplicates included, in their original order.
            var outputList = allClientObjectBuilders
                .Where(b => b.OverridesExisting)
                .DistinctBy(b => b.Id)
                .Concat(nonOverridingScriptClientObjectBuilders)
                .Select(b => _clientObjectScriptFactory.CreateScript(b).Content);
            
            return outputList.Join(NewLine);
        }
        
        private string MicrosoftAjaxScripts =>
            Content(PortalContent.Scripts_External_Printing_MicrosoftAjax_js) +
            Content(PortalContent.Scripts_External_Printing_MicrosoftAjaxWebForms_js) +
            NewLine;

        /// <summary>
        /// Matches exact flag combinations only; any other value, such as Pagination without
        /// ThemeManagerDependency, falls through to Full.js.
        /// </summary>
        private string ScriptBundles(PrintScriptBundles scripts)
        {
            if (scripts == PrintScriptBundles.None) return string.Empty;

            if (scripts == PrintScriptBundles.Error) return Content("BI/Portal/dist/ErrorPrint.js");

            if (scripts == PrintScriptBundles.ThemeManagerDependency) return Content("BI/Portal/dist/ThemeManagerDependency.js");

            if (scripts == (PrintScriptBundles.ThemeManagerDependency | PrintScriptBundles.Pagination)) return Content("BI/Portal/dist/Pagination.js");

            if (scripts == (PrintScriptBundles.ThemeManagerDependency | PrintScriptBundles.MicroChart | PrintScriptBundles.Pagination))
                return Content("BI/Portal/dist/MicroChart.js");

            return Content("BI/Portal/dist/Full.js");
        }

        private string Content(ContentPath contentPath) => Content(contentPath.Path);
        
        /// <summary>
        /// Returns null when the provider has no content; in the concatenations above, a null adds
        /// nothing because C# treats a null string operand as empty.
        /// </summary>
        private string Content(string path)
        {
            var content = _contentProvider.Content(path);
            
            if (content == null) return null;
                
            // Disposing the reader also closes the stream created for it.
            using (var reader = new StreamReader(content.CreateStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
