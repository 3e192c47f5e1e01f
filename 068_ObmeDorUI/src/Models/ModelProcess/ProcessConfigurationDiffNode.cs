/*
 * Diff node for a process configuration that exposes the two sides of a string diff as FromDiffs
 * and ToDiffs, together with the already compared child nodes. It names the client templates it
 * renders with, and HeaderTemplateName is serialized under the JSON key "$HeaderTemplate".
 */
using System.Collections.Generic;
using DiffMatchPatch;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelProcess
{
    [UsedInTypeScript]
    public class ProcessConfigurationDiffNode : DiffNode
    {
        private readonly LegacyStringDiff _diffs;

        public ProcessConfigurationDiffNode(LegacyStringDiff diffs, IEnumerable<ISummaryNode> children)
        {
            _diffs = diffs;
            Children = children;
        }

        public IEnumerable<Diff> FromDiffs => _diffs.From;

        /// <summary>
        /// Each side of the diff is read from the wrapped LegacyStringDiff on every access.
        /// </summary>
        public IEnumerable<Diff> ToDiffs => _diffs.To;

        [CustomTypeScriptType("'collapsibleNode'")]
        public override string TemplateName => "collapsibleNode";

        [JsonProperty("$HeaderTemplate")]
        [CustomTypeScriptType("'processConfigurationDiff-header'")]
        public string HeaderTemplateName => "processConfigurationDiff-header";

        public override IEnumerable<ISummaryNode> Children { get; }
    }
}
