/*
 * Summary tree node that identifies a process configuration by id and name and renders with the
 * processConfiguration header template. WithChildren rebuilds the node with a new child set and
 * keeps the id and name, so the original node is not changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelProcess
{
    [UsedInTypeScript]
    public class ProcessConfigurationNode : CollapsibleNode
    {
        public ProcessConfigurationNode(Guid id, string name, params ISummaryNode[] children) 
            : base(children)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }

        [CustomTypeScriptType("'processConfiguration-header'")]
        public override string HeaderTemplateName => "processConfiguration-header";

        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            // Children are copied into an array because the constructor takes them as params.
            return new ProcessConfigurationNode(Id, Name, children.ToArray());
        }

        public override string ToString()
        {
            return $"{GetType().Name}: {Name}";
        }

    }
}
