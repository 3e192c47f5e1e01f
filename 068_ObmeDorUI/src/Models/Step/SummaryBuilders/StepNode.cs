/*
 * Summary tree node for one pipeline step, labelled by Name, with the step's summary nodes as
 * children. Id is left out of JSON, but StepNodeComparer uses it to match steps across versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Collections.Trees;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [UsedInTypeScript]
    public class StepNode : ISummaryNode, ITreeNode<ISummaryNode>
    {
        /// <summary>
        /// The params overload forwards to the private constructor, which stores the sequence as
        /// given.
        /// </summary>
        public StepNode(Guid id, string name, params ISummaryNode[] children)
            : this(id, name, children.AsEnumerable())
        {
        }

        private StepNode(Guid id, string name, IEnumerable<ISummaryNode> children)
        {
            Name = name;
            Id = id;
            Children = children;
        }

        [JsonIgnore]
        public Guid Id { get; }

        [CustomTypeScriptType("'stepNode'")]
        public string TemplateName => "stepNode";

        public IEnumerable<ISummaryNode> Children { get; }
        public string Name { get; private set; }

        /// <summary>
        /// WithChildren returns a new node with the same Id and Name instead of changing this one,
        /// so the copy still matches exactly by Id.
        /// </summary>
        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new StepNode(Id, Name, children);

        public override string ToString() => GetType().Name + ": " + Name;
    }
}
