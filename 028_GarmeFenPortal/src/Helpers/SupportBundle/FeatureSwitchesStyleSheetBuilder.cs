/*
 * Turns the available feature switches into a stylesheet of LESS variables. Build reads the switch
 * map and writes one variable per key, with the value lowercased. It then tags the sheet with an
 * MD5 hash of the values.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.Reflection;
using Pelvazo.Text;
using Pelvazo.Web.Core.LessCss;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.SupportBundle
{
    [SingleInstance(As = new[] { typeof(FeatureSwitchesStyleSheetBuilder), typeof(IStyleSheetBuilder) })]
    public class FeatureSwitchesStyleSheetBuilder : IStyleSheetBuilder
    {
        private readonly IAvailableFeatureSwitches availableFeatureSwitches;

        public FeatureSwitchesStyleSheetBuilder(IAvailableFeatureSwitches availableFeatureSwitches)
        {
            this.availableFeatureSwitches = availableFeatureSwitches;
        }

        public static string StyleSheetId => "FeatureSwitches";

        public IStyleSheet Build()
        {
            Dictionary<string, string> variables = FeatureSwitchVariables();
            // Only the values go into the hash, joined with no separator. Key names don't, so
            // renaming a switch alone leaves the hash unchanged.
            var guids = variables.Values.Join(string.Empty);
            var guidsHash = guids.MD5Hash();
            return new CustomStyleSheet(StyleSheetId, LessHelper.BuildVariableDefinitions(variables), guidsHash);
        }

        private Dictionary<string, string> FeatureSwitchVariables()
        {
            return availableFeatureSwitches
                .AvailableSwitchesMap
                .ToDictionary(s => s.Key, s => s.Value.ToString().ToLowerInvariant());
        }
    }
}
