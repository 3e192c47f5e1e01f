/*
 * Builds LESS variable declarations from name/value pairs, one "@name:value;" line per entry in
 * the dictionary's enumeration order, wrapped in a Less value. Empty values become ~"", the
 * escaped empty LESS string, so each declaration stays valid.
 */
using System.Collections.Generic;
using System.Text;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;

namespace Pelvazo.Web.Core.LessCss
{
    public static class LessHelper
    {
        private const string VariableDefinitionTemplate = "@{0}:{1};";

        public static Less BuildVariableDefinitions(Dictionary<string, string> variableDefinitions)
        {
            var sb = new StringBuilder();
            foreach (var variableDefinition in variableDefinitions)
            {
                sb.AppendLine(CreateVariableDefinition(variableDefinition.Key, variableDefinition.Value));
            }
            return new Less(sb.ToString());
        }

        public static string CreateVariableDefinition(string variableName, string value)
        {
            return VariableDefinitionTemplate.FormatWith(variableName, CoalesceEmpty(value));
        }

        private static string CoalesceEmpty(string value)
        {
            return value.NullIfEmpty() ?? "~\"\"";
        }
    }
}
